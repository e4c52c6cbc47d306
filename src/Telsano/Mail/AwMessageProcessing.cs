/*
 * Builds and parses the text of mail messages. Header fields are split, read and decoded from RFC
 * 2047 B/Q encoded words and RFC 2231 parameters, and written back as encoded, folded lines.
 * Bodies get SMTP dot-stuffing, HTML-to-text stripping, and Base64 or quoted-printable encoding of
 * files. All members are static and share no state beyond the CRLF and line-length constants.
 * Reading runs through GetFieldValue or GetParameterValue into
 * ConvertToUnfoldedDecodedTextForEncodingBQ; writing runs through
 * ConvertToFoldedEncodedAddressFieldValue into ConvertToFoldedEncodedField, which calls
 * IsPureAllowedAscii to decide whether to encode at all.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;
using Telsano.ExEncoding;

namespace Telsano.Mail
{
	/// <summary>
	/// 文字列操作等、メール文書に関する共有モジュールを含みます。
	/// </summary>
	public class AwMessageProcessing
	{
		/// <summary>
		/// Every line break this class writes, and every break it looks for when splitting or
		/// unfolding, is this two-character sequence; lone CR or LF is only handled by
		/// ConvertToDoubleDotStart and the HTML converter.
		/// </summary>
		private const String CRLF = "\r\n";

		// 折りたたみする場合の 1行の上限です。
		// RFC2822 により、1行 78文字を超えないようにします。
		private const int LINE_LEN_MAX = 78;

		/// <summary>
		/// The private constructor keeps callers from creating instances; every member is static.
		/// </summary>
		private AwMessageProcessing()
		{
			// RFC処理用のため、今のところオブジェクト化の必要なし。
		}

		/// <summary>
		/// ヘッダ フィールドのフィールド名を抽出します。
		/// </summary>
		/// <param name="field">ヘッダ フィールド。</param>
		/// <returns>フィールド名。</returns>
		public static String GetFieldName(String field)
		{
			// With no colon in the field the name stays empty; the text before the colon is not
			// trimmed, so "Subject :" yields "Subject ".
			String ret = "";
			int index = field.IndexOf(":");
			if(0 <= index)
			{
				ret = field.Substring(0, index);
			}
			return ret;
		}

		/// <summary>
		/// ヘッダ フィールドの フィールド値（フィールド名以降）を抽出し、折りたたみしているフィールド値をフィールド値を取得して
		/// BQ でエンコードされたテキストを解読します。
		/// </summary>
		/// <param name="field">ヘッダ フィールド。</param>
		/// <returns>ヘッダ フィールドのフィールド値（フィールド名以降）。</returns>
		public static String GetFieldValue(String field)
		{
			String ret = "";
			int index = field.IndexOf(":");
			if(0 <= index)
			{
				// Only the first colon splits name from value, so colons inside the value (such as
				// in times) are kept.
				ret = field.Substring(index + 1).Trim();
			}
			// The raw value still contains the folding CRLFs and encoded words; both are resolved
			// here. No colon gives an empty value, which passes through unchanged.
			ret = ConvertToUnfoldedDecodedTextForEncodingBQ(ret);
			return ret;
		}

		/// <summary>
		/// ヘッダ フィールドのパラメータ値を抽出し、折りたたみしているフィールド値をフィールド値を取得して
		/// BQ でエンコードされたテキストを解読します。文字コードは RFC2231 のパラメータ値もサポート。
		/// </summary>
		/// <param name="field">ヘッダ フィールド。</param>
		/// <param name="parameterName">パラメータ名。</param>
		/// <returns>ヘッダ フィールドのパラメータ値。</returns>
		public static String GetParameterValue(String field, String parameterName)
		{
			string ret;

			// parameterName is inserted into the pattern as-is and matched case-insensitively. The
			// value is either a lazily matched quoted string, which may span line breaks, or a run
			// up to the next semicolon. An RFC 2231 name such as "title*0*=" does not match here,
			// because the '*' sits between the name and '='.
			String pattern = "(?i)" + parameterName + "\\s*=\\s*((\"(.|\\n)+?\")|([^;]+))";
			Regex rgx = new Regex(pattern);
			Match mc = rgx.Match(field);
			if(mc.Success)
			{
				string tmp = mc.Value;
				string parameterValue = "";
				int index = tmp.IndexOf("=") + 1;
				if(0 <= index)
				{
					// The text after the first '=' has its quotes stripped before decoding, so
					// quoted and unquoted values come out the same.
					parameterValue = tmp.Substring(index).Trim().Trim('"');
				}
				ret = ConvertToUnfoldedDecodedTextForEncodingBQ(parameterValue);
			}
			else
			{
				///////////////////////
				// RFC2231による実装
				// 複数行をマージする
				pattern = "(?i)" + parameterName + "\\*[^;\\r\\n]+";
				// Each match is one "name*N*=..." segment, up to a semicolon or line end, so
				// semicolons and line breaks between continuation segments are dropped.
				rgx = new Regex(pattern);
				MatchCollection mcc = rgx.Matches(field);
				string tmp = "";
				for(int i = 0; i < mcc.Count; i++)
				{
					// Segments are joined in the order they appear in the field; the section
					// numbers are not used for ordering.
					tmp = tmp + mcc[i].Value + " ";
				}
				tmp = tmp.Trim();

				if(0 < mcc.Count)
				{
					pattern = "(?i)" + parameterName + ".+?=";
					rgx = new Regex(pattern);
					// Splitting on "name...=" removes every "title*0*=" style prefix, leaving only
					// the segment bodies, which are then trimmed and concatenated.
					string[] split_line = rgx.Split(tmp);
					string tmpTogether = "";

					for(int i = 0; i < split_line.Length; i++)
					{
						if(split_line[i] != "")
						{
							split_line[i] = split_line[i].Trim();
							tmpTogether = tmpTogether + split_line[i];
						}
					}

					// RFC2231　title*0*=ISO-8859-1''This%20is%20even%20more%20; title*1*=%2A%2A%2Afun%2A%2A%2A;title*2="isn't it!"
					string[] splits = tmpTogether.Split(new char[] { '\'' }, 3);

					// Without any apostrophe there is no charset prefix, and the joined text is
					// returned as-is.
					if(1 < splits.Length)
					{
						// RFC2231 に適していた
						string charSet = splits[0];
						// The last part is used as the body, so with a single apostrophe (no
						// language part) the text after it is decoded.
						string specBody = splits[splits.Length - 1];

						// Sized to the body length because each character yields at most one byte;
						// k then counts the bytes actually written.
						byte[] convSrcBytes = new byte[specBody.Length];
						int i = 0;
						int k = 0;
						while(i < specBody.Length)
						{
							// % の次にある数値を 16進数として変換
							if(specBody.Substring(i, 1) == "%")
							{
								// The two characters after '%' are parsed as hexadecimal; non-hex
								// characters make Convert.ToByte throw FormatException, and a '%'
								// too close to the end makes Substring throw.
								convSrcBytes[k] = Convert.ToByte(specBody.Substring(i + 1, 2), 16);
								k = k + 1;
								i = i + 3;
							}
							else
							{
								string tmp2 = specBody.Substring(i, 1);
								// A literal character becomes its code as one byte; a character
								// above 255 makes Convert.ToByte throw OverflowException.
								convSrcBytes[k] = Convert.ToByte(Char.Parse(tmp2));
								k = k + 1;
								i = i + 1;
							}
						}

						// Encoding.GetEncoding throws for a charset name the runtime does not
						// know; nothing here catches that.
						Encoding charSetEnc = Encoding.GetEncoding(charSet);
						byte[] convOutBytes = new byte[k];
						Array.Copy(convSrcBytes, 0, convOutBytes, 0, k);
						ret = charSetEnc.GetString(convOutBytes);
					}
					else
					{
						ret = tmpTogether;
					}
				}
				else
				{
					ret = "";
				}
			}
			// Trimming again strips quotes and spaces that decoding may have left, such as a
			// quoted RFC 2231 segment.
			ret = ret.Trim();
			ret = ret.Trim('"');
			return ret;
		}

		/// <summary>
		/// ヘッダ フィールドを UNICODE から MIMEエンコードを適用して折りたたみしたフィールドに変換します。
		/// </summary>
		/// <param name="field">ヘッダ フィールド。</param>
		/// <param name="charsetEnc">MIMEエンコードを適用するエンコーディング。基本的には日本語なら、iso-2022-jp に対サーバ RFC2047 既定。</param>
		/// <param name="fieldEncodingType">エンコード形式。</param>
		/// <returns>ヘッダ フィールド。</returns>
		public static String ConvertToFoldedEncodedField(String field, Encoding charsetEnc, AwHeaderEncodingType fieldEncodingType)
		{
			String retUnfolded = "";
			String fieldName = "";
			String fieldValue = "";
			String outConverted = "";

			fieldName = GetFieldName(field);
			int index = field.IndexOf(":");
			if(0 <= index)
			{
				// The value is trimmed, so leading spaces after the colon are not counted toward
				// the fold widths below.
				fieldValue = field.Substring(index + 1).Trim();
			}
			// Tabs become spaces so the ASCII test and the per-chunk byte counts see a single kind
			// of whitespace.
			fieldValue = fieldValue.Replace("\t", " ");

			// ASCII か判定するように構造変更して単純化。
			if(IsPureAllowedAscii(fieldValue))
			{
				retUnfolded = field;
			}
			else
			{
				const int RFC2822_LINE_LENGTH_MAX = 78;

				int foldLineMax = 0;
				int foldLineMaxPPad = 0;
				switch(fieldEncodingType)
				{
					case AwHeaderEncodingType.Q:
					{
						// "(6) encoded-word MUST NOT be more than 75 characters long OR
						//     SHOULD be as sort as possible" also, actual must be less than 75 char!
						foldLineMax = (int)Math.Floor((float)(RFC2822_LINE_LENGTH_MAX - (charsetEnc.WebName.Length + 10)) / 3);
						// The first line also holds the field name and a space, so its budget is
						// smaller; for "Subject" with 19 bytes per line the first line gets 19-8 =
						// 11 bytes.
						foldLineMaxPPad = (foldLineMax - (fieldName.Length + " ".Length));
						break;
					}
					default:
					{
						// Base64 writes 4 characters for every 3 bytes, so three quarters of the
						// room is used. For iso-2022-jp, (78-21)*0.75 = 42.75 floors to 42 bytes
						// per line, and 34 bytes on a "Subject" first line.
						foldLineMax = (int)Math.Floor((float)(RFC2822_LINE_LENGTH_MAX - (charsetEnc.WebName.Length + 10)) * 0.75); // 75% 縮小
						foldLineMaxPPad = (foldLineMax - (fieldName.Length + " ".Length));
						break;
					}
				}

				// 文字数ベースで見て、折りたたみの処理をする
				// エンコード形式に対する折りたたみ位置の設計
				// (1) Base64 なら 75% に縮小して計算
				// (2) エンコードした場合の長さを計算し折りたたみをおこなう
				String[] foldedSrcCharLines = new String[fieldValue.Length];
				int foldLines = 0;
				int foldSrcI = 0;
				int foldOutJ = 0;
				for(int i = 0; i < fieldValue.Length; i++)
				{
					int curFoldLineMax = foldLineMax;
					if(foldOutJ == 0)
					{
						curFoldLineMax = foldLineMaxPPad;
					}
					// Counts the bytes the target encoding writes for the chunk from foldSrcI
					// through character i, so multi-byte characters and any shift sequences the
					// encoding adds count in full.
					int tmpCurByteLine = charsetEnc.GetByteCount(fieldValue.Substring(foldSrcI, i + 1 - foldSrcI));
					if(curFoldLineMax < tmpCurByteLine)
					{
						// When adding character i would go over the budget, the chunk ends before
						// i and i starts the next one, so a character is never split across
						// encoded words.
						foldedSrcCharLines[foldOutJ] = fieldValue.Substring(foldSrcI, i - foldSrcI); // 今1バイトで折りたたみ超えている分は 前行で
						foldSrcI = i;
						foldOutJ = foldOutJ + 1;
					}
				}
				// Whatever remains after the loop becomes the final chunk; it is never empty,
				// because the loop only ever starts chunks at a character.
				foldedSrcCharLines[foldOutJ] = fieldValue.Substring(foldSrcI);

				foldOutJ = foldOutJ + 1;
				foldLines = foldOutJ;

				// RFC2822 2.3. Body of the Message: In this specification, messages are made up only of characters in the U.S. ASCII range of 1 through 127. Messages are divided into lines of characters. ..."
				// 2822 #2.1.1 says:
				// 2.1.1 Line Length Limits There are two limits that this standard places on the number of characters in a line. Each line of characters MUST be no more than 998 characters, and SHOULD be no more than 78 characters, excluding the CRLF.
				switch(fieldEncodingType)
				{
			// AwHeaderEncodingType.RFC2231 は使用できないため、2～3 は未サポート。
					case AwHeaderEncodingType.Q:
						// Every chunk becomes its own encoded word on a line that starts with a
						// space, which is what marks the line as a folded continuation.
						for(int j = 0; j < foldLines; j++)
						{
							String foldedEncLine = ConvertToQEncodedText(foldedSrcCharLines[j], charsetEnc);
							outConverted = outConverted + " =?" + charsetEnc.WebName + "?Q?" + foldedEncLine + "?=" + CRLF;
						}
						break;
					// For any type other than Q or B no case matches, outConverted stays empty,
					// and the result is just the field name followed by ": ".
					case AwHeaderEncodingType.B:
						for(int j = 0; j < foldLines; j++)
						{
							byte[] srcBytes = charsetEnc.GetBytes(foldedSrcCharLines[j]);
							String foldedEncLine = Convert.ToBase64String(srcBytes);
							outConverted = outConverted + " =?" + charsetEnc.WebName + "?B?" + foldedEncLine + "?=" + CRLF;
						}
						break;
				}

				// *** CrLf 達が付いているため。
				outConverted = outConverted.TrimEnd('\n');
				// The last word's CRLF and the first word's leading space are removed, so the
				// result starts "Name: =?" and contains no trailing line break.
				outConverted = outConverted.TrimEnd('\r');
				outConverted = outConverted.Trim();

				retUnfolded = fieldName + ": " + outConverted;
			}

			return (retUnfolded);
		}

		/// <summary>
		/// ヘッダ フィールドのパラメータを UNICODE から MIMEエンコードを適用して折りたたみしたパラメータに変換します。
		/// </summary>
		/// <param name="parameter">ヘッダ フィールドのパラメータ。</param>
		/// <param name="charsetEnc">MIMEエンコードを適用するエンコーディング。基本的には日本語なら、iso-2022-jp に対サーバ RFC2047 既定。</param>
		/// <param name="parameterEncodingType">エンコード形式。RFC2231 を含む。</param>
		/// <returns>ヘッダ フィールドのパラメータ。</returns>
		public static String ConvertToFoldedEncodedParameter(String parameter, Encoding charsetEnc, AwHeaderEncodingType parameterEncodingType)
		{
			String retUnfolded = "";
			String parameterName = "";
			String parameterValue = "";
			String outConverted = "";

			// The parameter name is everything before the first '=', taken untrimmed; without '='
			// both name and value stay empty and the value counts as ASCII.
			int index = parameter.IndexOf("=");
			if(0 <= index)
			{
				parameterName = parameter.Substring(0, index);
				parameterValue = parameter.Substring(index + 1).Trim().Trim('"');
			}
			parameterValue = parameterValue.Replace("\t", " ");

			// ASCII か判定するように構造変更して単純化。
			if(IsPureAllowedAscii(parameterValue))
			{
				// All-ASCII values return the parameter text exactly as passed in, including any
				// original quotes.
				retUnfolded = parameter;
			}
			else
			{
				const int RFC2822_LINE_LENGTH_MAX = 78;

				int foldLineMax = 0;
				int foldLineMaxPPad = 0;
				switch(parameterEncodingType)
				{
					case AwHeaderEncodingType.Q:
					{
						// "(6) encoded-word MUST NOT be more than 75 characters long OR
						//     SHOULD be as sort as possible" also, actual must be less than 75 char!
						foldLineMax = (int)Math.Floor((float)(RFC2822_LINE_LENGTH_MAX - (charsetEnc.WebName.Length + 10)) / 3);
						// The first line loses room for the name and '='; the other lines get the
						// full per-word budget.
						foldLineMaxPPad = (foldLineMax - (parameterName.Length + "=".Length));
						break;
					}
					case AwHeaderEncodingType.RFC2231:
					{
						// An RFC 2231 line holds "name*N*=" plus digits and ';' (the 8) around
						// percent-encoded bytes that each take up to 3 characters. For "filename",
						// (78-16)/3 floors to 20 bytes per line.
						foldLineMax = (int)Math.Floor((float)(RFC2822_LINE_LENGTH_MAX - (parameterName.Length + 8)) / 3);
						// Only the first segment carries "charset''", so its budget drops by the
						// charset name and one apostrophe; for utf-8 and "filename" that leaves
						// 20-6 = 14 bytes.
						foldLineMaxPPad = (foldLineMax - (charsetEnc.WebName.Length + "'".Length));
						break;
					}
					default:
					{
						foldLineMax = (int)Math.Floor((float)(RFC2822_LINE_LENGTH_MAX - (charsetEnc.WebName.Length + 10)) * 0.75);
						foldLineMaxPPad = (foldLineMax - (parameterName.Length + "=".Length));
						break;
					}
				}

				// 文字数ベースで見て、折りたたみの処理をする
				// エンコード形式に対する折りたたみ位置の設計
				// (1) Base64 なら 75% に縮小して計算
				// (2) エンコードした場合の長さを計算し折りたたみをおこなう
				String[] foldedSrcCharLines = new String[parameterValue.Length];
				int foldLines = 0;
				int foldSrcI = 0;
				int foldOutJ = 0;
				for(int i = 0; i < parameterValue.Length; i++)
				{
					int curFoldLineMax = foldLineMax;
					if(foldOutJ == 0)
					{
						curFoldLineMax = foldLineMaxPPad;
					}
					int tmpCurByteLine = charsetEnc.GetByteCount(parameterValue.Substring(foldSrcI, i + 1 - foldSrcI));
					if(curFoldLineMax < tmpCurByteLine)
					{
						foldedSrcCharLines[foldOutJ] = parameterValue.Substring(foldSrcI, i - foldSrcI); // 今1バイトで折りたたみ超えている分は 前行で
						foldSrcI = i;
						foldOutJ = foldOutJ + 1;
					}
				}
				foldedSrcCharLines[foldOutJ] = parameterValue.Substring(foldSrcI);

				foldOutJ = foldOutJ + 1;
				foldLines = foldOutJ;

				// RFC2822 2.3. Body of the Message: In this specification, messages are made up only of characters in the U.S. ASCII range of 1 through 127. Messages are divided into lines of characters. ..."
				// 2822 #2.1.1 says:
				// 2.1.1 Line Length Limits There are two limits that this standard places on the number of characters in a line. Each line of characters MUST be no more than 998 characters, and SHOULD be no more than 78 characters, excluding the CRLF.
				switch(parameterEncodingType)
				{
					case AwHeaderEncodingType.Q:
						for(int j = 0; j < foldLines; j++)
						{
							String foldedEncLine = ConvertToQEncodedText(foldedSrcCharLines[j], charsetEnc);
							outConverted = outConverted + " =?" + charsetEnc.WebName + "?Q?" + foldedEncLine + "?=" + CRLF;
						}
						// *** CrLf 達が付いているため。
						outConverted = outConverted.TrimEnd('\n');
						outConverted = outConverted.TrimEnd('\r');
						outConverted = outConverted.Trim();
						// Q and B results are wrapped in double quotes because encoded words
						// contain characters that cannot appear in a bare parameter token.
						retUnfolded = parameterName + "=\"" + outConverted + "\"";
						break;
					case AwHeaderEncodingType.B:
						for(int j = 0; j < foldLines; j++)
						{
							byte[] srcBytes = charsetEnc.GetBytes(foldedSrcCharLines[j]);
							String foldedEncLine = Convert.ToBase64String(srcBytes);
							outConverted = outConverted + " =?" + charsetEnc.WebName + "?B?" + foldedEncLine + "?=" + CRLF;
						}
						// *** CrLf 達が付いているため。
						outConverted = outConverted.TrimEnd('\n');
						outConverted = outConverted.TrimEnd('\r');
						outConverted = outConverted.Trim();
						retUnfolded = parameterName + "=\"" + outConverted + "\"";
						break;
					case AwHeaderEncodingType.RFC2231:
						for(int j = 0; j < foldLines; j++)
						{
							byte[] tmp_outSrcBytes = charsetEnc.GetBytes(foldedSrcCharLines[j]);
							String tmp_outEncSrcBytesTogether = "";
							// Each chunk is converted to bytes separately, then percent-encoded
							// byte by byte.
							for(int i = 0; i < tmp_outSrcBytes.Length; i++)
							{
								// 英数はそのまま出力
								if(48 <= tmp_outSrcBytes[i] && tmp_outSrcBytes[i] <= 57)
								{
									tmp_outEncSrcBytesTogether = tmp_outEncSrcBytesTogether + (char)tmp_outSrcBytes[i];
									continue;
								}
								else if(65 <= tmp_outSrcBytes[i] && tmp_outSrcBytes[i] <= 90)
								{
									tmp_outEncSrcBytesTogether = tmp_outEncSrcBytesTogether + (char)tmp_outSrcBytes[i];
									continue;
								}
								else if(97 <= tmp_outSrcBytes[i] && tmp_outSrcBytes[i] <= 122)
								{
									tmp_outEncSrcBytesTogether = tmp_outEncSrcBytesTogether + (char)tmp_outSrcBytes[i];
									continue;
								}
								// 他文字は 16進数2文字表記にして、% を前に付す。
								tmp_outEncSrcBytesTogether = tmp_outEncSrcBytesTogether + "%" + tmp_outSrcBytes[i].ToString("X2");
							}

							// A value that fits in one chunk uses the unnumbered
							// "name*=charset''value" form.
							if(foldLines == 1)
							{
								// charSetName' is single, should written with no-3digits numbers.
								// RFC5987: The new extension (HTTPbis draft-05)
								outConverted = parameterName + "*=" + charsetEnc.WebName + "'" + "'" + tmp_outEncSrcBytesTogether;
							}
							else if(j == 0)
							{
								// The first numbered segment assigns outConverted rather than
								// appending, starts with section 0 and alone carries the charset
								// prefix; it ends with ';' and a fold.
								outConverted = parameterName + "*" + j.ToString() + "*=" + charsetEnc.WebName + "'" + "'" + tmp_outEncSrcBytesTogether + ";" + CRLF;
							}
							else if(j == foldLines - 1)
							{
								// The last segment has no trailing ';', so the caller can append
								// it as the final parameter.
								outConverted = outConverted + " " + parameterName + "*" + j.ToString() + "*=" + tmp_outEncSrcBytesTogether;
							}
							else
							{
								outConverted = outConverted + " " + parameterName + "*" + j.ToString() + "*=" + tmp_outEncSrcBytesTogether + ";" + CRLF;
							}
						}
						// No quotes are added here; RFC 2231 extended values are written bare.
						retUnfolded = outConverted;
						break;
				}
			}
			return (retUnfolded);
		}

		/// <summary>
		/// ヘッダ フィールド値の、フィールド行の折りたたみを除去し、
		/// BQ でエンコードされたテキストを解読します。
		/// </summary>
		/// <param name="srcText">処理したいバイト列の文字列形式。</param>
		/// <returns>ヘッダ フィールド行（前後のフィールドは除きフィールド値のみ）。</returns>
		public static String ConvertToUnfoldedDecodedTextForEncodingBQ(String srcText)
		{
			String retStr = "";
			// Matches one encoded word "=?charset?B|Q?text?=" case-insensitively; the lazy parts
			// stop at the first "?=", so several words on one line match separately.
			String MimeEncText = @"(?i)=\?.+?\?(b|q)\?.+?\?=";
			Regex GetMimeEncText = new Regex(MimeEncText);

			// TAB を空白に置き換え、行送り CR/LF を TAB に置換
			String str_inTmp = srcText.Replace("\t", " ");
			// Each CRLF is replaced by a tab so the value can be split into its folded lines; tabs
			// already in the text were turned into spaces first, so only the breaks split.
			str_inTmp = str_inTmp.Replace(CRLF, "\t");
			String[] eachLineChecks = str_inTmp.Split('\t');

			// 連続する BQ encode line の場合のみ行頭の空白は取る
			bool isMimeAbuttedLine = false;
			for(int i = 0; i < eachLineChecks.Length; i++)
			{
				MatchCollection mccLine = GetMimeEncText.Matches(eachLineChecks[i]);
				// The leading fold space is dropped only when this line starts with an encoded
				// word and the previous line ended with one, so two folded encoded words join with
				// no gap. Any other line keeps its leading whitespace, and the CRLF itself is
				// removed in every case.
				if((0 < mccLine.Count) && eachLineChecks[i].StartsWith(" " + mccLine[0].Value) && isMimeAbuttedLine)
				{
					retStr = retStr + eachLineChecks[i].Substring(1);
				}
				else
				{
					retStr = retStr + eachLineChecks[i];
				}

				// Records whether this line ends in an encoded word, which decides on the next
				// pass whether that line's leading space is dropped.
				if((0 < mccLine.Count) && eachLineChecks[i].EndsWith(mccLine[mccLine.Count - 1].Value))
				{
					isMimeAbuttedLine = true;
				}
				else
				{
					isMimeAbuttedLine = false;
				}
			}

			// MIME 文字列を抽出
			AwQuotedPrintable awQP = new AwQuotedPrintable();
			MatchCollection mcc = GetMimeEncText.Matches(retStr);
			for(int i = 0; i < mcc.Count; i++)
			{
				String tmpMimeNoPattern = mcc[i].Value;
				// Splitting "=?cs?Q?text?=" on '?' gives "=", charset, encoding letter, text and
				// "=", so indexes 1 to 3 hold the parts needed.
				String[] srcMimeNoPattern = tmpMimeNoPattern.Split('?');
				String priCharset = srcMimeNoPattern[1];
				String priEncoding = srcMimeNoPattern[2];
				String priSrcEncStr = srcMimeNoPattern[3];
				String outReConvert = "";

				try
				{
					Encoding tmp_priCharsetEnc = Encoding.GetEncoding(priCharset);

					switch(priEncoding.ToLower())
					{
						case "q":
							// In Q text an underscore stands for a space, so underscores are
							// replaced before the remaining =XX sequences are passed to
							// AwQuotedPrintable for decoding.
							outReConvert = awQP.DecodeToSting(priSrcEncStr.Replace("_", " "), tmp_priCharsetEnc);
							break;
						case "b":
							byte[] tmp_srcBytes = Convert.FromBase64String(priSrcEncStr);
							outReConvert = tmp_priCharsetEnc.GetString(tmp_srcBytes);
							break;
						default:
							break;
					}
				}
				catch
				{
				}
				if(outReConvert != "")
				{
					// Replace changes every occurrence of this exact encoded word, so repeated
					// identical words are decoded on the first pass and found already replaced
					// later.
					retStr = retStr.Replace(tmpMimeNoPattern, outReConvert);
				}
			}
			return retStr;
		}


		/// <summary>
		/// ヘッダ フィールドのフィールド値をパースして、メール アドレスで組み立てた配列として返します。
		/// </summary>
		/// <param name="fieldValue">ヘッダ フィールドのフィールド値。</param>
		/// <returns>メール アドレスで組み立てた配列（ヌル値 : データ無し）</returns>
		public static String[] ConvertToAddressArray(String fieldValue)
		{
			String[] retSplitedArray = null;
			// An empty value returns null rather than an empty array; callers such as
			// ConvertToFoldedEncodedAddressFieldValue substitute an empty array.
			if(fieldValue != "")
			{
				// Matches each double-quoted string, possibly spanning lines, so commas inside
				// display names can be hidden before the split.
				String MailAdrSpec = @"""(.|\n)*?""";
				Regex GetCheckMailAdrSpec = new Regex(MailAdrSpec);
				MatchCollection mcc = GetCheckMailAdrSpec.Matches(fieldValue);
				// A fresh GUID string stands in for protected commas; it cannot clash with text
				// already in the field because it is new on each call.
				String guidStr = Guid.NewGuid().ToString();
				for(int i = 0; i < mcc.Count; i++)
				{
					String tmpMailAdrSpec = mcc[i].Value;
					tmpMailAdrSpec = tmpMailAdrSpec.Replace(",", guidStr);
					fieldValue = fieldValue.Replace(mcc[i].Value, tmpMailAdrSpec);
				}

				// With quoted commas hidden, every remaining comma separates addresses. For
				// "\"Doe, J\" <j@x>, k@y" this yields "\"Doe, J\" <j@x>" and "k@y".
				String[] splitedArray = fieldValue.Split(',');
				for(int i = 0; i < splitedArray.Length; i++)
				{
					String tmp = splitedArray[i].Trim();
					tmp = tmp.Replace(guidStr, ",");
					splitedArray[i] = tmp;
				}
				retSplitedArray = splitedArray;
			}
			return (retSplitedArray);
		}

		/// <summary>
		/// ヘッダ フィールドのメール アドレスを UNICODE から MIMEエンコードを適用して折りたたみしたフィールドに変換します。
		/// </summary>
		/// <param name="fieldValue">ヘッダ フィールドのフィールド値（フィールド値のみ）。</param>
		/// <param name="charsetEnc">MIMEエンコードを適用するエンコーディング。基本的には日本語なら、iso-2022-jp に対サーバ RFC2047 既定。</param>
		/// <param name="fieldEncodingType">エンコード形式。</param>
		public static String ConvertToFoldedEncodedAddressFieldValue(String fieldValue, Encoding charsetEnc, AwHeaderEncodingType fieldEncodingType)
		{
			String encReconstField = "";

			// Two GUID placeholders replace '<' and '>' inside quoted or parenthesized text, so
			// the angle-address search below only finds the real address brackets.
			String preReplacePostFix = System.Guid.NewGuid().ToString();
			String suffixSwitched = System.Guid.NewGuid().ToString();

			String[] checkedAdr = ConvertToAddressArray(fieldValue) ?? new String[0];
			// Matches text from an opening quote or parenthesis to the nearest closing quote or
			// parenthesis; the two ends need not be the same kind.
			String quoatedPattern = "(\"|\\()(.|\\n)*?(\"|\\))";
			Regex quotedPhrase = new Regex(quoatedPattern);
			for(int i = 0; i < checkedAdr.Length; i++)
			{
				MatchCollection recregFQuoteds = quotedPhrase.Matches(checkedAdr[i]);
				for(int quotI = 0; quotI < recregFQuoteds.Count; quotI++)
				{
					String repQoAngleBracket = recregFQuoteds[quotI].Value;
					repQoAngleBracket = repQoAngleBracket.Replace("<", preReplacePostFix);
					repQoAngleBracket = repQoAngleBracket.Replace(">", suffixSwitched);
					checkedAdr[i] = checkedAdr[i].Replace(recregFQuoteds[quotI].Value, repQoAngleBracket);
				}

				String adrPattern = @"<.*?>";
				Regex adrItem = new Regex(adrPattern);
				// The first "<...>" in the entry is taken as the address; everything before it is
				// the display name.
				Match adrListItem = adrItem.Match(checkedAdr[i]);
				if(adrListItem.Success)
				{
					String mayBeAdrItem = adrListItem.Value;
					int isRightLenPart = checkedAdr[i].IndexOf(mayBeAdrItem);
					String PreangleaddrTrimed = checkedAdr[i].Substring(0, isRightLenPart);
					PreangleaddrTrimed = PreangleaddrTrimed.Trim();
					PreangleaddrTrimed = PreangleaddrTrimed.Replace(preReplacePostFix, "<");
					PreangleaddrTrimed = PreangleaddrTrimed.Replace(suffixSwitched, ">");
					// Only a non-ASCII display name is encoded. The ":" prefix gives
					// ConvertToFoldedEncodedField an empty field name, and the leading ": " it
					// returns is trimmed off.
					if(!IsPureAllowedAscii(PreangleaddrTrimed))
					{
						PreangleaddrTrimed = ConvertToFoldedEncodedField(":" + PreangleaddrTrimed, charsetEnc, fieldEncodingType);
						PreangleaddrTrimed = PreangleaddrTrimed.TrimStart(':', ' ');
					}
					// The 6 leaves room for the separating space, the comma and the continuation
					// indent; if the name and address would exceed 78 characters, the address goes
					// on a folded line.
					if(LINE_LEN_MAX < (PreangleaddrTrimed.Length + mayBeAdrItem.Length + 6))
					{
						encReconstField = encReconstField + PreangleaddrTrimed + "\r\n " + mayBeAdrItem;
					}
					else
					{
						encReconstField = encReconstField + PreangleaddrTrimed + " " + mayBeAdrItem;
					}
				}
				else
				{
					// Without an angle address, an "address (comment)" form is tried; the comment
					// may come before or after the address.
					String withName = @"\(.*?\)";
					Regex nameItem = new Regex(withName);
					Match nameListItem = nameItem.Match(checkedAdr[i]);
					if(nameListItem.Success)
					{
						int isRightLenPart = checkedAdr[i].IndexOf(nameListItem.Value);
						String postangleaddrTrimed;
						if(isRightLenPart == 0)
						{
							postangleaddrTrimed = checkedAdr[i].Substring(nameListItem.Value.Length).Trim();
						}
						else
						{
							postangleaddrTrimed = checkedAdr[i].Substring(0, isRightLenPart).Trim();
						}
						String mayBeNameItem = checkedAdr[i].Substring(isRightLenPart, nameListItem.Value.Length);
						// The parentheses are removed so that only the comment text is encoded,
						// and they are added back around the result below.
						mayBeNameItem = mayBeNameItem.Trim('(', ')');

						mayBeNameItem = mayBeNameItem.Replace(preReplacePostFix, "<");
						mayBeNameItem = mayBeNameItem.Replace(suffixSwitched, ">");
						if(!IsPureAllowedAscii(mayBeNameItem))
						{
							mayBeNameItem = ConvertToFoldedEncodedField(":" + mayBeNameItem, charsetEnc, fieldEncodingType);
							mayBeNameItem = mayBeNameItem.TrimStart(':', ' ');
						}
						// Here 8 allows for the two parentheses as well as the space, comma and
						// indent.
						if(LINE_LEN_MAX < (postangleaddrTrimed.Length + mayBeNameItem.Length + 8))
						{
							encReconstField = encReconstField + postangleaddrTrimed + "\r\n " + "(" + mayBeNameItem + ")";
						}
						else
						{
							encReconstField = encReconstField + postangleaddrTrimed + " " + "(" + mayBeNameItem + ")";
						}
					}
					else
					{
						String encFieldLine = "";
						// Without brackets or a comment, the entry is split on spaces and each
						// non-ASCII word is encoded separately, folding whenever a word would push
						// the line past 78 characters.
						String[] checkedAdrSpaceSplitted = checkedAdr[i].Split(' ');
						for(int j = 0; j < checkedAdrSpaceSplitted.Length; j++)
						{
							if(!IsPureAllowedAscii(checkedAdrSpaceSplitted[j]))
							{
								checkedAdrSpaceSplitted[j] = ConvertToFoldedEncodedField(":" + checkedAdrSpaceSplitted[j], charsetEnc, fieldEncodingType);
								checkedAdrSpaceSplitted[j] = checkedAdrSpaceSplitted[j].TrimStart(':', ' ');
							}
							if(LINE_LEN_MAX < (encFieldLine.Length + checkedAdrSpaceSplitted[j].Length + 6))
							{
								encFieldLine = encFieldLine + "\r\n " + checkedAdrSpaceSplitted[j];
							}
							else
							{
								encFieldLine = encFieldLine + " " + checkedAdrSpaceSplitted[j];
							}
						}
						encReconstField = encReconstField + encFieldLine.Trim();
					}
				}
				if(i < (checkedAdr.Length - 1))
				{
					// Addresses are separated by a comma and a fold, so each address after the
					// first starts on its own continuation line.
					encReconstField = encReconstField + ",\r\n ";
				}
			}
			return (encReconstField);
		}

		/// <summary>
		/// UNICODE のテキストを Qエンコードが適用されたテキストに変換します。
		/// </summary>
		/// <param name="srcText">変換するテキスト。</param>
		/// <param name="srcEnc">変換するテキストのエンコーディング。基本的には日本語なら、iso-2022-jp に対サーバ RFC2047 既定。</param>
		/// <returns>変換後のテキスト。</returns>
		public static String ConvertToQEncodedText(String srcText, Encoding srcEnc)
		{
			byte[] srcBytes = srcEnc.GetBytes(srcText);
			String retEncText = "";
			for(int byteI = 0; byteI < srcBytes.Length; byteI++)
			{
				// 英数はそのまま出力
				if(48 <= srcBytes[byteI] && srcBytes[byteI] <= 57)
				{
					retEncText = retEncText + (char)srcBytes[byteI];
					continue;
				}
				else if(65 <= srcBytes[byteI] && srcBytes[byteI] <= 90)
				{
					retEncText = retEncText + (char)srcBytes[byteI];
					continue;
				}
				else if(97 <= srcBytes[byteI] && srcBytes[byteI] <= 122)
				{
					retEncText = retEncText + (char)srcBytes[byteI];
					continue;
				}
				// 他文字は =＊の形式に置換
				retEncText = retEncText + "=" + srcBytes[byteI].ToString("X2");
			}
			return (retEncText);
		}

		/// <summary>
		/// 組み上がったフィールドのフィールド値部分から、RFCの規定する日時を文字列として取り出します。
		/// </summary>
		/// <param name="fieldValue">ヘッダ フィールドのフィールド値（フィールド値のみ）。</param>
		/// <returns>日時の文字列。</returns>
		public static String GetRfcDateValue(String fieldValue)
		{
			// Accepts an optional weekday, a one- or two-digit day, an English month abbreviation,
			// a two- or four-digit year, a time with optional seconds, and an optional GMT, UT,
			// JST or numeric offset zone.
			String rfcDate = @"(?i)((Mon|Tue|Wed|Thu|Fri|Sat|Sun),\s+)?\d{1,2}\s+(Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec)\s+(\d{4}|\d{2})\s+\d{2}:\d{2}(:\d{2})?(\s+((GMT|UT|JST)|((\+|-)(\d{4}|\d{2}))))?";
			Regex rfcDateValue = new Regex(rfcDate);
			Match rfcDateGetValue = rfcDateValue.Match(fieldValue);
			// Match.Value is an empty string when nothing matches, so a missing date gives ""
			// rather than null; only the first date in the text is returned.
			return rfcDateGetValue.Value;
		}

		/// <summary>
		/// テキスト本文の、行始端で .. から始まる行があった場合、RFC2821.Section 4.5.2.Transparency に則って、
		/// 二重ドット始まりを単一ドットで始まるように戻します。
		/// </summary>
		/// <param name="srcText">チェックし処理したい文字列。</param>
		/// <returns>二重ドット始まり行を単一ドット始まりに戻して処理された文字列。</returns>
		public static String ConvertToSingleDotStart(String srcText)
		{
			String tmpText = srcText;
			// The first line has no CRLF before it, so it is checked separately from the Replace
			// below.
			if(tmpText.StartsWith(".."))
			{
				tmpText = tmpText.Substring(1);
			}
			tmpText = tmpText.Replace(CRLF + "..", CRLF + ".");
			return (tmpText);
		}

		/// <summary>
		/// テキスト本文の、行始端で . から始まる行があった場合、RFC2821.Section 4.5.2.Transparency に則って、
		/// ドット始まりを二重ドットで始まるように変換します。
		/// </summary>
		/// <param name="srcText">チェックし処理したい文字列。</param>
		/// <returns>RFC2821.Section 4.5.2.Transparency に則って変換されたドット始まり行を含め処理された文字列。</returns>
		public static String ConvertToDoubleDotStart(String srcText)
		{
			String tmpText = srcText;
			// Text with no dot is returned untouched, including its line endings; otherwise every
			// line ending is rewritten as CRLF.
			if(0 <= tmpText.IndexOf("."))
			{
				if(tmpText.StartsWith("."))
				{
					tmpText = "." + tmpText;
				}

				// CRLF is first collapsed to CR and lone LF turned into CR, so every break is one
				// CR before the dot doubling. "a\n.b" becomes "a\r..b" and then "a\r\n..b".
				tmpText = tmpText.Replace(CRLF, "\r"); // CRLF を一旦 CR に
				tmpText = tmpText.Replace("\n", "\r"); // LF も CR に
				tmpText = tmpText.Replace("\r.", "\r..");
				tmpText = tmpText.Replace("\r", CRLF);
			}
			return (tmpText);
		}


		/// <summary>
		/// HTML のタグを除去して通常テキストに変換します。
		/// </summary>
		/// <param name="srcHTML">処理したいテキストの文字列形式。</param>
		public static String ConvertHtmlToNormalText(String srcHTML)
		{
			String tmpHTML = srcHTML;
			// All line breaks are removed first, so the only breaks in the output are the ones
			// inserted for block tags below.
			tmpHTML = tmpHTML.Replace(CRLF, "");
			tmpHTML = tmpHTML.Replace("\r", "");
			tmpHTML = tmpHTML.Replace("\n", "");
			String two_or_spacePattern = @"\s{2,}";
			Regex two_or_space = new Regex(two_or_spacePattern);
			// Runs of two or more whitespace characters collapse to one space, as a browser would
			// render them.
			tmpHTML = two_or_space.Replace(tmpHTML, " ");

			String head_invalidPattern = @"(?i)<head>(.|\n)*?</head>";
			Regex head_blowFileter = new Regex(head_invalidPattern);
			tmpHTML = head_blowFileter.Replace(tmpHTML, "");


			String srcTextConvPattern = @"<!--(.|\n)*?-->";
			Regex currentHtmlAsComment = new Regex(srcTextConvPattern);
			tmpHTML = currentHtmlAsComment.Replace(tmpHTML, "");

			String convAsTrimmableHotspotPattern = @"<.*?>";
			Regex requireTrims = new Regex(convAsTrimmableHotspotPattern);
			// Tags are collected before the </td> replacement, so the match list still holds
			// "</td>"; by the time the loop reaches it the text no longer contains it and that
			// Replace changes nothing.
			MatchCollection mccOnTrimMccs = requireTrims.Matches(tmpHTML);
			tmpHTML = tmpHTML.Replace("</td>", "\t");
			for(int j = 0; j < mccOnTrimMccs.Count; j++)
			{
				// 属性や "/" の付いたタグはタグ名だけで判定する (<br />, <p class="x"> など)
				switch(Regex.Replace(mccOnTrimMccs[j].Value.ToLower(), @"^(</?\w+)[^>]*>$", "$1>"))
				{
					case "<br>":
					case "<p>":
					case "</p>":
					case "<div>":
					case "</div>":
					case "</tr>":
					case "<li>":
						// Replace acts on every copy of this exact tag text at once, so later
						// matches of the same text find nothing left to replace.
						tmpHTML = tmpHTML.Replace(mccOnTrimMccs[j].Value, CRLF);
						break;
					default:
						tmpHTML = tmpHTML.Replace(mccOnTrimMccs[j].Value, "");
						break;
				}
			}

			// Entities such as &amp; and &nbsp; are decoded last, so a decoded "&lt;" is not
			// mistaken for a tag.
			tmpHTML = HttpUtility.HtmlDecode(tmpHTML);
			return (tmpHTML);
		}

		/// <summary>
		/// ファイルを指定した Content-Transfer-Encoding で 折りたたみしたコード化文字列に変換します。
		/// </summary>
		/// <param name="filePath">コード化するファイルのファイルパス。</param>
		/// <param name="fileEncodingType">エンコード形式。</param>
		public static String ConvertFileToFoldedEncodedText(String filePath, AwContentTransferEncodingType fileEncodingType)
		{
			if(!(File.Exists(filePath)))
			{
				// A path that does not exist gives an empty string rather than an exception.
				return "";
			}

			String retFoldedEncText = "";
			byte[] srcFileBytes = null;
			FileStream srcFileStream;
			BinaryReader srcFileReader;

			try
			{
				// ファイルを開く
				srcFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
				srcFileReader = new BinaryReader(srcFileStream);

				// ファイルをすべて読みこむ
				srcFileBytes = srcFileReader.ReadBytes((int)(srcFileStream.Length));

				// 閉じる（忘れると次にこのファイルを開いた時にエラー）
				srcFileReader.Close();
				srcFileStream.Close();
			}
			catch
			{
				srcFileStream = null;
				srcFileReader = null;
				// Before the exception is rethrown the references are dropped and a full
				// collection with finalizers is forced, so the file handle is not left open.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				throw;
			}

			switch(fileEncodingType)
			{
				case AwContentTransferEncodingType.Base64:
					retFoldedEncText = ConvertBinaryToFoldedBase64Text(srcFileBytes);
					break;
				case AwContentTransferEncodingType.Quoted_Printable:
					AwQuotedPrintable tmpQP = new AwQuotedPrintable();
					retFoldedEncText = tmpQP.EncodeFromBytes(srcFileBytes);
					break;
				default:
					// Any transfer encoding other than Base64 or Quoted_Printable throws instead
					// of returning the raw file.
					throw new Exception("Base64 または Quoted-Printable を選択してください。    ");
			}

			srcFileStream = null;
			srcFileReader = null;
			GC.Collect();
			GC.WaitForPendingFinalizers();

			return (retFoldedEncText);
		}

		/// <summary>
		/// バイナリーを、折りたたみされた BASE64 文字列に変換します。
		/// </summary>
		/// <param name="srcBytes">変換するバイト列。</param>
		/// <returns>変換されたBASE64 文字列。</returns>
		public static String ConvertBinaryToFoldedBase64Text(byte[] srcBytes)
		{
			// 76 characters per line is the MIME limit for Base64 body lines.
			int partLineMax = 76;
			String tmpEncStr = "";
			StringBuilder asSbWork = new StringBuilder(1048576);

			tmpEncStr = Convert.ToBase64String(srcBytes);
			int i = 0;
			while(i < tmpEncStr.Length)
			{
				int partLineI = partLineMax;
				// The last, shorter piece is appended without a CRLF. When the encoded length is
				// an exact multiple of 76, every piece takes the else branch, and the result ends
				// with a CRLF.
				if(tmpEncStr.Length - i < partLineMax)
				{
					partLineI = (tmpEncStr.Length - i);
					asSbWork.Append(tmpEncStr.Substring(i, partLineI));
				}
				else
				{
					asSbWork.Append(tmpEncStr.Substring(i, partLineI) + CRLF);
				}
				i = i + partLineMax;
			}
			return (asSbWork.ToString());
		}

		/// <summary>
		/// 指定された文字列が メール アドレス形式であるかを判定します。
		/// </summary>
		/// <param name="targetText">文頭／文末空白削除が終了しチェックされた文字列。</param>
		/// <returns>判定の結果。メール アドレス形式であれば真。それ以外は偽。</returns>
		public static bool IsMailAddress(String targetText)
		{
			bool isMailAddress = false;
			String srcTextConvPattern = @"[\w.-]+\@([\w-]+\.)+\w+";
			Regex srcTextConv = new Regex(srcTextConvPattern);
			Match convertMail = srcTextConv.Match(targetText);
			if(convertMail.Success && (convertMail.Value.Length == targetText.Length))
			{
				isMailAddress = true;
			}
			return (isMailAddress);
		}

		/// <summary>
		/// 指定された文字列が 0x7F 以下の ASCII 文字のみで構成されているかを判定します。
		/// </summary>
		/// <param name="targetText">文頭／文末空白削除が終了しチェックされた文字列。</param>
		/// <returns>判定の結果。0x7F 以下の文字しか含まれていなければ 真。それ以外は偽。</returns>
		public static bool IsPureAllowedAscii(String targetText)
		{
			bool retPureAllowedAscii = true;

			// 1文字ずつ取得
			for(int i = 0; i < targetText.Length; i++)
			{
				String tmpCheck = targetText.Substring(i, 1);
				Int32 tmpCode = Convert.ToInt32(Char.Parse(tmpCheck));
				// Any character above 0x7F makes the result false; the '\0' and space tests can
				// never be what decides it. An empty string returns true.
				if((tmpCode != '\0') && (0x7F < tmpCode) && (tmpCheck != " "))
				{
					retPureAllowedAscii = false;
					break;
				}
			}

			return retPureAllowedAscii;
		}

		/// <summary>
		/// ヘッダ テキストをフィールド単位の配列に分割します。折りたたみ行（CrLf の後に空白またはタブ）はそのフィールドに含めます。
		/// </summary>
		/// <param name="headerText">ヘッダ テキスト。</param>
		/// <returns>フィールドの配列（ヌル値 : データ無し）。</returns>
		public static String[] ConvertToFieldArray(String headerText)
		{
			String[] retFieldArray = null;
			int fieldCou = 0;
			// Splitting on CRLF alone leaves lone CR or LF inside lines; empty lines are skipped
			// below.
			String[] lines = headerText.Split(new String[] { CRLF }, StringSplitOptions.None);
			for(int i = 0; i < lines.Length; i++)
			{
				if(lines[i] == "")
				{
					continue;
				}
				// A line starting with a space or tab continues the previous field and is appended
				// with its CRLF kept, so GetFieldValue can unfold it later. If no field exists
				// yet, such a line starts a new field instead.
				if((0 < fieldCou) && (lines[i].StartsWith(" ") || lines[i].StartsWith("\t")))
				{
					// 折りたたみ行は直前のフィールドに続ける
					retFieldArray[fieldCou - 1] = retFieldArray[fieldCou - 1] + CRLF + lines[i];
				}
				else
				{
					fieldCou++;
					// The array is resized to the new field count through AwArrayConvert each time
					// a field starts; if no line starts a field, the method returns null.
					retFieldArray = Telsano.Utility.AwArrayConvert.ConvertArrayLength(retFieldArray, fieldCou);
					retFieldArray[fieldCou - 1] = lines[i];
				}
			}
			return retFieldArray;
		}

		/// <summary>
		/// 文字列の文末にある連続する CrLf を除去します。
		/// </summary>
		/// <param name="srcText">文末の CrLf を除去したい文字列。</param>
		/// <returns>文末の CrLf を除去した文字列。</returns>
		public static String TrimEndCrLf(String srcText)
		{
			String retStr = srcText;
			while(retStr.EndsWith(CRLF))
			{
				// TrimEnd removes every trailing '\n', then every trailing '\r', so "a\r\r\n"
				// becomes "a"; the loop repeats while a CRLF still ends the text.
				retStr = retStr.TrimEnd('\n');
				retStr = retStr.TrimEnd('\r');
			}
			return retStr;
		}
	}
}
