/*
 * Builds the pieces of an outgoing mail message. AwHeaderWrite takes raw header lines one at a
 * time through AddField, stores the standard addressing and threading fields in properties, drops
 * MIME structure fields, and keeps any other line whole in AdditionalFields. AwBodyWrite collects
 * multipart body parts as strings. Its first AddPartMessage call turns DisplayText into a
 * text/plain part placed ahead of the supplied part. The file overload wraps an encoded file in
 * attachment headers and hands it to the string overload. The charset, parameter encoding and
 * transfer encoding chosen in the constructor govern how both overloads build headers and body
 * text.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Telsano.Utility;
using Telsano.ExEncoding;

namespace Telsano.Mail
{
	public class AwHeaderWrite
	{
		private string _from = "";
		private string _sender = "";
		private string _reply_To = "";
		private string _to = "";
		private string _cc = "";
		private string _bcc = "";
		private string _subject = "";
		private string _date = "";
		private string _message_Id = "";
		private string _in_Reply_To = "";
		private string _references = "";
		/// <summary>
		/// Stays null until the first unrecognised field arrives, so callers reading
		/// AdditionalFields must handle null.
		/// </summary>
		private string[] _additionalFields = null;

		public AwHeaderWrite()
		{

		}

		public string From
		{
			get{return(_from);}
			set{_from = value;}
		}

		public string Sender
		{
			get{return(_sender);}
			set{_sender = value;}
		}

		public string Reply_To
		{
			get{return(_reply_To);}
			set{_reply_To = value;}
		}

		public string To
		{
			get{return(_to);}
			set{_to = value;}
		}

		public string Cc
		{
			get{return(_cc);}
			set{_cc = value;}
		}

		public string Bcc
		{
			get{return(_bcc);}
			set{_bcc = value;}
		}

		public string Subject
		{
			get{return(_subject);}
			set{_subject = value;}
		}

		public string Date
		{
			get{return(_date);}
			set{_date = value;}
		}

		public string Message_Id
		{
			get{return(_message_Id);}
			set{_message_Id = value;}
		}

		public string In_Reply_To
		{
			get{return(_in_Reply_To);}
			set{_in_Reply_To = value;}
		}

		public string References
		{
			get{return(_references);}
			set{_references = value;}
		}

		public string[] AdditionalFields
		{
			get{return(_additionalFields);}
		}

		/// <summary>
		/// Field names are matched case-insensitively through ToLower. A repeated known field
		/// overwrites the earlier value, while unrecognised fields accumulate in arrival order.
		/// </summary>
		public void AddField(string field)
		{
			bool bAdditionalFields = false;

			string fieldName = AwMessageProcessing.GetFieldName(field);

			string fieldValue = AwMessageProcessing.GetFieldValue(field);

			switch(fieldName.ToLower())
			{
				case "from":
					_from = fieldValue;
					break;

				case "sender":
					_sender = fieldValue;
					break;

				case "reply-to":
					_reply_To = fieldValue;
					break;

				case "to":
					_to = fieldValue;
					break;

				case "cc":
					_cc = fieldValue;
					break;

				case "bcc":
					_bcc = fieldValue;
					break;

				case "subject":
					_subject = fieldValue;
					break;

				case "date":
					_date = fieldValue;
					break;

				case "message-id":
					_message_Id = fieldValue;
					break;

				case "in-reply-to":
					_in_Reply_To = fieldValue;
					break;

				case "references":
					_references = fieldValue;
					break;

				// These MIME structure headers are discarded rather than stored, so this class
				// never carries them.
				case "mime-version":
					break;
				case "content-type":
					break;
				case "content-transfer-encoding":
					break;
				case "content-disposition":
					break;

				default:
					bAdditionalFields = true;
					break;
			}

			// The whole original line is kept, name included, not just the value. The array grows
			// by one slot per field, so adding n extra fields resizes it n times.
			if(true == bAdditionalFields)
			{
				if(null == _additionalFields)
				{
					_additionalFields = new string[1];
					_additionalFields[0] = field;
				}
				else
				{
					_additionalFields = AwArrayConvert.ConvertArrayLength(_additionalFields,_additionalFields.Length+1);
					_additionalFields[_additionalFields.Length-1] = field;
				}
			}

		}

		/// <summary>
		/// Only the extra fields are reset; the named properties keep their values.
		/// </summary>
		public void ClearAdditionalFields()
		{
			_additionalFields = null;
		}
	}

	public class AwBodyWrite
	{
		private const string CRLF = "\r\n";

		private System.Text.Encoding _charsetEnc = System.Text.Encoding.ASCII;

		private AwHeaderEncodingType _fieldEncodingType = AwHeaderEncodingType.B;
		private AwHeaderEncodingType _parameterEncodingType = AwHeaderEncodingType.RFC2231;
		private AwContentTransferEncodingType _contentTransferEncodingType;
		private string _contentTransferEncoding = "7bit";

		private string _displayText = "";

		/// <summary>
		/// Null means the DisplayText part has not been built yet, and AddPartMessage uses that to
		/// decide whether to build it.
		/// </summary>
		private string[] _partMessages = null;
	
		/// <summary>
		/// Default ボディを作成する場合
		/// </summary>
		public AwBodyWrite()
		{
			//アスキー
			_charsetEnc = System.Text.Encoding.ASCII;
			_fieldEncodingType = AwHeaderEncodingType.B;
			_parameterEncodingType = AwHeaderEncodingType.RFC2231;
			_contentTransferEncodingType = AwContentTransferEncodingType.SevenBit;
			_contentTransferEncoding = "7bit";
		}

		public AwBodyWrite(	 System.Text.Encoding charsetEnc,
							 AwHeaderEncodingType fieldEncodingType,
							 AwHeaderEncodingType parameterEncodingType,
							 AwContentTransferEncodingType contentTransferEncodingType)
		{
			//文字コードを設定
			_charsetEnc = charsetEnc;

			//フィールドの符号化方式
			_fieldEncodingType = fieldEncodingType;

			//パラメータの符号化方式
			_parameterEncodingType = parameterEncodingType;

			//コンテント転送エンコーディング
			_contentTransferEncodingType = contentTransferEncodingType;
			// Maps the enum to the Content-Transfer-Encoding token. Any value not listed here
			// leaves the field's initial 7bit in place.
			switch(_contentTransferEncodingType)
			{
				case AwContentTransferEncodingType.SevenBit:
					_contentTransferEncoding = "7bit";
					break;

				case AwContentTransferEncodingType.EightBit:
					_contentTransferEncoding = "8bit";
					break;

				case AwContentTransferEncodingType.Binary:
					_contentTransferEncoding = "binary";
					break;

				case AwContentTransferEncodingType.Quoted_Printable:
					_contentTransferEncoding = "quoted-printable";
					break;

				case AwContentTransferEncodingType.Base64:
					_contentTransferEncoding = "base64";
					break;
			}
		}

		public string DisplayText
		{
			get{return(_displayText);}
			set{_displayText = value;}
		}
	
		public string[] PartMessages
		{
			get{	return(_partMessages);}
			set{	_partMessages = value;}
		}

		/// <summary>
		/// 字列で引き渡した、文章を１つの表示部品として追加する。
		/// </summary>
		public void AddPartMessage(string partMessage)
		{
			// The display part is built only while the array is null, so DisplayText must be set
			// before the first call; later changes have no effect until ClearPartMessage. Setting
			// PartMessages to a non-null array skips this step entirely.
			if(null == _partMessages)
			{
				//文章を表示する部品を作成
				string strPartMessage = "";

				//ヘッダ部分
				strPartMessage = "Content-Type: text/plain; charset=\"" + _charsetEnc.WebName + "\"" + CRLF;
				// This header line ends without CRLF. The two CRLFs added below end it and then
				// add the blank line that separates the headers from the body.
				strPartMessage += "Content-Transfer-Encoding: " + _contentTransferEncoding;

				//ボディ部分
				string strBodyText = "";

				System.Text.Encoding encOutCode = _charsetEnc;

				//表示文字列を指定の文字コードに変更
				byte[] convertBytes = encOutCode.GetBytes(_displayText);


				// Branches on the token string, so 7bit, 8bit and binary all take the default
				// path, which decodes the bytes back to text unchanged.
				switch(_contentTransferEncoding)
				{
					case "quoted-printable":
					{
						AwQuotedPrintable cnv = new AwQuotedPrintable();
						// The text goes to bytes and back through the charset, so the encoder sees
						// only what that charset can represent.
						strBodyText = cnv.EncodeFromString(encOutCode.GetString(convertBytes),encOutCode);
						break;
					}
					case "base64":
					{
						strBodyText = AwMessageProcessing.ConvertBinaryToFoldedBase64Text(convertBytes);
						break;
					}
					default:
					{
						strBodyText = encOutCode.GetString(convertBytes);
						break;
					}
				}
				//ドット問題
				strBodyText = AwMessageProcessing.ConvertToDoubleDotStart(strBodyText);

				strPartMessage = "" + strPartMessage + AwBodyWrite.CRLF;
				strPartMessage = "" + strPartMessage + AwBodyWrite.CRLF;
				strPartMessage += strBodyText;

				//マルチパート形式に与えるパートを作成
				_partMessages = new string[1];
				_partMessages[0] = strPartMessage;
			}

			//連結
			_partMessages = AwArrayConvert.ConvertArrayLength(_partMessages,_partMessages.Length+1);
			_partMessages[_partMessages.Length-1] = partMessage;
		}

		/// <summary>
		/// ファイル形式での１つのマルチパート部分を追加する。
		/// </summary>
		public void AddPartMessage(string filePath,AwContentTransferEncodingType fileEncodingType)
		{
			//ファイルの情報
			string strHead = "";
			string strBody = "";

			//ファイル名を取り出す
			string strFileName = System.IO.Path.GetFileName(filePath);

			//ファイル名をパラメータとして作ります。
			string paramName = "name=\"" + strFileName + "\"";
			//状況に応じて変換する
			paramName = AwMessageProcessing.ConvertToFoldedEncodedParameter(paramName,_charsetEnc,_parameterEncodingType);

			string paramFileName = "filename=\"" + strFileName + "\"";
			//状況に応じて変換する
			paramFileName = AwMessageProcessing.ConvertToFoldedEncodedParameter(paramFileName,_charsetEnc,_parameterEncodingType);

			// Each parameter goes on a continuation line that starts with a space, after its
			// header line. The parameters were encoded with the configured parameter encoding type
			// and charset, so non-ASCII file names follow that scheme.
			strHead = "Content-Type: application/octet-stream;" + AwBodyWrite.CRLF;
			strHead = "" + strHead + " " + paramName + AwBodyWrite.CRLF;
			strHead += "Content-Disposition: attachment;" + AwBodyWrite.CRLF;
			strHead = "" + strHead + " " + paramFileName + AwBodyWrite.CRLF;

			//符号化方式
			switch(fileEncodingType)
			{
				case AwContentTransferEncodingType.Base64:

					strHead += "Content-Transfer-Encoding: base64";
					break;

				case AwContentTransferEncodingType.Quoted_Printable:

					strHead += "Content-Transfer-Encoding: quoted-printable";
					break;

				default:

					// Only Base64 and Quoted_Printable are accepted; any other type throws before
					// the file is read.
					throw(new Exception("Base64 または Quoted-Printable を選択してください。    "));
			}

			//符号化方式に応じた文字列を作成
			strBody = AwMessageProcessing.ConvertFileToFoldedEncodedText(filePath,fileEncodingType);

			// An empty encoded result adds nothing. Otherwise the header block, which ends without
			// CRLF, is joined to the body by CRLF CRLF, giving its last line an ending plus the
			// blank separator line. Going through the string overload means a first call here also
			// builds the DisplayText part ahead of the file.
			if(strBody != "")
			{
				//ファイルを追加する
				this.AddPartMessage(strHead + "\r\n\r\n" + strBody);
			}
		}

		public void ClearPartMessage()
		{
			// Resetting to null makes the next AddPartMessage rebuild the display part from the
			// current DisplayText.
			_partMessages = null;
		}
	}

}
