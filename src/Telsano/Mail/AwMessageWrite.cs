/*
 * Builds one complete mail message as a string from the header and body objects it owns. Callers
 * fill Header and Body through the properties and then call GetMessage, which writes header fields
 * in a fixed order. Subject and address fields are encoded and folded by AwMessageProcessing,
 * using the charset and field encoding type set at construction. A body without PartMessages
 * becomes a single text/plain part, converted to that charset and transfer-encoded; a body with
 * PartMessages becomes multipart/mixed, with each part wrapped in boundary lines.
 */
using System;
using System.Linq;
using System.Text;
using Telsano.ExEncoding;

namespace Telsano.Mail
{
	//=====================================================================================
	// メール(メッセージ)を作成するクラス
	//=====================================================================================
	public class AwMessageWrite
	{
		// 改行文字
		private	const	string	CRLF	= "\r\n";

		// ========= メンバ変数 =========
		// 文字コード
		private	Encoding				_charsetEnc = Encoding.ASCII;
		// フィールド値のエンコーディングタイプ
		private	AwHeaderEncodingType	_fieldEncodingType = AwHeaderEncodingType.B;
		// 属性値のエンコーディングタイプ
		private	AwHeaderEncodingType	_parameterEncodingType = AwHeaderEncodingType.RFC2231;
		// コンテンツ転送エンコーディングタイプ
		private	AwContentTransferEncodingType	_contentTransferEncodingType;
		// コンテンツ転送エンコーディング
		private	string					_contentTransferEncoding = "7bit";
		// ヘッダー
		private	AwHeaderWrite			_header;
		// 本文
		private	AwBodyWrite				_body;

		//-------------------------------------------------------------------------------------
		// コンストラクタ
		//-------------------------------------------------------------------------------------
		public AwMessageWrite()
		{
			// 全てデフォルト値を代入
			_charsetEnc	= Encoding.ASCII;
			// These repeat the field initializers so that the body writer created below gets the
			// same defaults: ASCII, B encoding for field values, RFC2231 for parameters and 7bit.
			_fieldEncodingType = AwHeaderEncodingType.B;
			_parameterEncodingType = AwHeaderEncodingType.RFC2231;
			_contentTransferEncodingType = AwContentTransferEncodingType.SevenBit;
			_contentTransferEncoding = "7bit";

			// ヘッダー作成
			_header = new AwHeaderWrite();
			// 本文作成
			_body = new AwBodyWrite(_charsetEnc, _fieldEncodingType, _parameterEncodingType, _contentTransferEncodingType);
		}

		//-------------------------------------------------------------------------------------
		// 使用する文字コード・フィールド値エンコーディングタイプ・属性値エンコーディングタイプ・コンテンツ転送エンコーディングタイプを指定するコンストラクタ
		//-------------------------------------------------------------------------------------
		// $param charsetEnc						使用する文字コード
		// $param fieldEncodingType					フィールド値エンコーディングタイプ
		// $param parameterEncodingType				属性値エンコーディングタイプ
		// $param contentTransferEncodingType		コンテンツ転送エンコーディングタイプ
		//-------------------------------------------------------------------------------------
		public AwMessageWrite(Encoding charsetEnc,
							AwHeaderEncodingType fieldEncodingType,
							AwHeaderEncodingType parameterEncodingType,
							AwContentTransferEncodingType contentTransferEncodingType)
		{
			// 基本プロパティを設定
			_charsetEnc		= charsetEnc;
			_fieldEncodingType = fieldEncodingType;
			_parameterEncodingType = parameterEncodingType;
			// AwBodyWrite receives the enum, while GetMessage writes the string form into
			// Content-Transfer-Encoding and switches on it.
			_contentTransferEncodingType = contentTransferEncodingType;

			// コンテンツの転送エンコードタイプを変換して保持
			switch(_contentTransferEncodingType)
			{
				// An enum value not listed here keeps the initializer's "7bit".
				case AwContentTransferEncodingType.SevenBit:
					_contentTransferEncoding = "7bit";
					break;
				case AwContentTransferEncodingType.EightBit:
					_contentTransferEncoding = "8bit";
					break;
				case AwContentTransferEncodingType.Binary:
					_contentTransferEncoding = "binary";
					break;
				// Only quoted-printable and base64 change a single-part body in GetMessage; 7bit,
				// 8bit and binary pass the converted text through unchanged.
				case AwContentTransferEncodingType.Quoted_Printable:
					_contentTransferEncoding = "quoted-printable";
					break;
				case AwContentTransferEncodingType.Base64:
					_contentTransferEncoding = "base64";
					break;
			}

			// ヘッダー作成
			_header = new AwHeaderWrite();
			// 本文作成
			_body = new AwBodyWrite(_charsetEnc, _fieldEncodingType, _parameterEncodingType, _contentTransferEncodingType);
		}

		//-------------------------------------------------------------------------------------
		// ヘッダー
		//-------------------------------------------------------------------------------------
		public AwHeaderWrite Header {
			// The same instance lives as long as this object, so fields set on it before
			// GetMessage are what gets written.
			get {return _header;}
		}

		//-------------------------------------------------------------------------------------
		// 本文
		//-------------------------------------------------------------------------------------
		public AwBodyWrite Body {
			get {return _body;}
		}

		//-------------------------------------------------------------------------------------
		// メールを取得する
		//-------------------------------------------------------------------------------------
		public string GetMessage()
		{
			StringBuilder		sbHeaderMsg	= new StringBuilder();	// メールのヘッダー部分の文字列生成
			StringBuilder		sbBodyMsg	= new StringBuilder();	// メールの本文部分の文字列生成
			string				workStr;							// 作業用文字列

			// コンテンツ境界用文字列作成
			string				boundary	= Guid.NewGuid().ToString();

			// Dateフィールド
			if(_header.Date != "")
			{
				// Each field is written only when its value is not the empty string. Date,
				// Message-Id, In-Reply-To and References are copied as given, without encoding or
				// folding, so they must already be in header form.
				sbHeaderMsg.Append("Date: " + _header.Date + CRLF);
			}

			// Subjectフィールド
			if(_header.Subject != "")
			{
				// Subject passes the whole "Subject: ..." line to the encoder, so its result is
				// appended without adding the name again.
				workStr   = "Subject: " + _header.Subject;
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr   = AwMessageProcessing.ConvertToFoldedEncodedField(workStr, _charsetEnc, _fieldEncodingType);
				sbHeaderMsg.Append(workStr + CRLF);
			}

			// Fromフィールド
			if(_header.From != "")
			{
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr = AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue(_header.From, _charsetEnc, _fieldEncodingType);
				// The address helper receives only the value, so the field name is prefixed here.
				// Sender, To, Cc, Bcc and Reply-To follow the same pattern.
				sbHeaderMsg.Append("From: " + workStr + CRLF);
			}

			// Senderフィールド
			if(_header.Sender != "")
			{
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr = AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue(_header.Sender, _charsetEnc, _fieldEncodingType);
				sbHeaderMsg.Append("Sender: " + workStr + CRLF);
			}

			// Toフィールド
			if(_header.To != "")
			{
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr = AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue(_header.To, _charsetEnc, _fieldEncodingType);
				sbHeaderMsg.Append("To: " + workStr + CRLF);
			}

			// Ccフィールド
			if(_header.Cc != "")
			{
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr = AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue(_header.Cc, _charsetEnc, _fieldEncodingType);
				sbHeaderMsg.Append("Cc: " + workStr + CRLF);
			}

			// Bccフィールド
			if(_header.Bcc != "")
			{
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr = AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue(_header.Bcc, _charsetEnc, _fieldEncodingType);
				sbHeaderMsg.Append("Bcc: " + workStr + CRLF);
			}

			// Reply_Toフィールド
			if(_header.Reply_To != "")
			{
				// フィールド値をエンコードして長いフィールドを折り畳んで整形
				workStr = AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue(_header.Reply_To, _charsetEnc, _fieldEncodingType);
				// The property is named Reply_To, but the header name is written with a hyphen.
				sbHeaderMsg.Append("Reply-To: " + workStr + CRLF);
			}

			// Message_Idフィールド
			if(_header.Message_Id != "")
			{
				sbHeaderMsg.Append("Message-Id: " + _header.Message_Id + CRLF);
			}

			// In_Reply_Toフィールド
			if(_header.In_Reply_To != "")
			{
				sbHeaderMsg.Append("In-Reply-To: " + _header.In_Reply_To + CRLF);
			}

			// Referencesフィールド
			if(_header.References != "")
			{
				sbHeaderMsg.Append("References: " + _header.References + CRLF);
			}

			// MIME-Versionフィールドを出力
			sbHeaderMsg.Append("MIME-Version: 1.0\r\n");

			// Content-Typeフィールドを出力
			if(_body.PartMessages == null)
			{
				// A single-part message names its charset through Encoding.WebName, so
				// Encoding.UTF8 gives charset="utf-8". It also names the transfer encoding chosen
				// in the constructor.
				sbHeaderMsg.Append("Content-Type: text/plain; charset=\"" + _charsetEnc.WebName + "\"\r\n");
				// Content-Transfer-Encodingフィールドを出力
				sbHeaderMsg.Append("Content-Transfer-Encoding: " + _contentTransferEncoding + CRLF);
			}
			else
			{
				// No top-level Content-Transfer-Encoding is written for multipart messages; the
				// part strings are appended verbatim further down.
				sbHeaderMsg.Append("Content-Type: multipart/mixed; boundary=\"" + boundary + "\"\r\n");
			}

			// その他の追加フィールド値
			if(_header.AdditionalFields != null)
			{
				// Extra fields are raw header lines, appended unchanged after the generated
				// fields.
				for(int i = 0; i < _header.AdditionalFields.Length; i++)
				{
					string		fieldVal	= _header.AdditionalFields[i];
					sbHeaderMsg.Append(fieldVal + CRLF);

					// ここで境界文字列取得 ("Content-Type"フィールド値内のboundary属性の値)
					if(AwMessageProcessing.GetFieldName(fieldVal).ToLower() == "content-type")
					{
						// A boundary parameter found in a caller-supplied Content-Type line
						// replaces the GUID for the separators written in the body. An empty
						// result keeps the GUID.
						string	workVal = AwMessageProcessing.GetParameterValue(fieldVal, "boundary");
						if(workVal != "")
						{
							boundary = workVal;
						}
					}
				}
			}

			// 本文部の処理 ========================================
			if(_body.PartMessages == null) // マルチパートでない場合
			{
				// 本文を_charsetEncで指定した文字コードに変換する
				Encoding	SET_ENC		= _charsetEnc;

				byte[]	resultCharacterts = SET_ENC.GetBytes(_body.DisplayText);

				// コンテンツ転送エンコードを行う
				workStr = "";
				switch(_contentTransferEncoding)
				{
					// quoted-printable
					case "quoted-printable":
						AwQuotedPrintable awQPcoder = new AwQuotedPrintable();
						// The converted bytes are decoded back to a string, because the
						// quoted-printable encoder takes text plus the target encoding.
						workStr = awQPcoder.EncodeFromString(SET_ENC.GetString(resultCharacterts), SET_ENC);
						break;

					// base64
					case "base64":
						// Base64 works directly on the converted bytes rather than on a string.
						workStr = AwMessageProcessing.ConvertBinaryToFoldedBase64Text(resultCharacterts);
						break;

					// 7bit,8bit,binary
					default:
						// For 7bit, 8bit and binary, the converted bytes are decoded back into
						// text without any transfer encoding.
						workStr = SET_ENC.GetString(resultCharacterts);
						break;
				}

				// ドットスタッフィング
				workStr = AwMessageProcessing.ConvertToDoubleDotStart(workStr);
				// 本文作成
				sbBodyMsg.Append(workStr);
			}
			else // マルチパートである場合
			{
				// The preamble line is followed by one opening separator per part and a closing
				// separator ending in "--". For example, two parts with boundary B give --B, part
				// 1, --B, part 2, --B--.
				sbBodyMsg.Append("This is a multi-part message in MIME format.\r\n\r\n");
				for(int i = 0; i < _body.PartMessages.Length; i++)
				{
					sbBodyMsg.Append("--" + boundary + CRLF);
					// Each part string is appended as it is plus CRLF, so it must already hold its
					// own part headers, blank line and content.
					sbBodyMsg.Append(_body.PartMessages[i] + CRLF);
				}
				sbBodyMsg.Append("--" + boundary + "--\r\n");
			}

			// メール生成
			return sbHeaderMsg.ToString() + CRLF + sbBodyMsg.ToString();
		}
	}
}
