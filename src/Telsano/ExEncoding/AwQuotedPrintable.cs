/*
 * Implements quoted-printable encoding and decoding of bytes and text. The constructor fills a
 * 256-entry table with the encoded form of each byte, and EncodeFromBytes joins table entries,
 * restores tabs and spaces, and splits the result into soft-broken lines of at most 76 characters.
 * EncodeFromString splits text at any line break, encodes each line separately through
 * EncodeFromBytes and rejoins the lines with CRLF. DecodeToBytes removes soft breaks, normalizes
 * line endings to CRLF and turns =XX escapes back into bytes, and DecodeToSting reads those bytes
 * with a caller-given encoding.
 */
using System;
using System.Text;
using System.IO;

namespace Telsano.ExEncoding {
	/// <summary>
	/// Summary description for AwQuotedPrintable.
	/// </summary>
	public class AwQuotedPrintable {
		private const string CRLF = "\r\n";

		/// <summary>
		/// Encoded text for each byte value, indexed by the byte, filled once by setupDataForEncode
		/// in the constructor and only read afterwards.
		/// </summary>
		private String[] _encText = new String[0x100];

		/// <summary>
		/// AwQuotedPrintableのデフォルトコンストラクタ
		/// </summary>
		public AwQuotedPrintable() {
			setupDataForEncode();
		}

		/// <summary>
		/// バイト配列をQuotedPrintableエンコードします
		/// </summary>
		/// <param name="srcBytes">エンコードするバイト配列</param>
		/// <returns>エンコードした文字列（失敗時："")</returns>
		public String EncodeFromBytes(Byte[] srcBytes) {
			if(srcBytes == null) {
				return "";
			}

			StringBuilder sb = new StringBuilder();
			StringBuilder tb = new StringBuilder();
			String tmpStr;

			for(int i = 0; i < srcBytes.Length; i++) {
				// Every byte becomes its table text, so tabs and spaces are still =09 and =20
				// here, and every '=' in tmpStr begins a three-character escape because a literal
				// '=' is itself written as =3D.
				tb.Append(_encText[srcBytes[i]]);
			}
			tmpStr = tb.ToString();

			String orgLn;
			String crLn;
			int orgLen;
			int cutLen;
			String lastChar;
			
			// Output longer than 76 characters is cut into chunks joined by a soft break of '='
			// plus CRLF; shorter output stays a single line.
			if(76 < tmpStr.Length) {
				orgLen = tmpStr.Length;
				int k = 0;
				while(k < orgLen) {
					if(76 < orgLen - k) {
						// A chunk normally takes 75 characters so that, with the trailing '=', the
						// line is 76 long. If an escape starts at offset 73 or 74 it would be
						// split, so the cut moves in front of it; with '=' at k+74 the chunk is 74
						// characters and that escape opens the next chunk.
						if(tmpStr.Substring(k + 73, 1) == "=") {
							cutLen = 73;
						} else if(tmpStr.Substring(k + 74, 1) == "=") {
							cutLen = 74;
						} else {
							cutLen = 75;
						}
					} else {
						// The remaining 76 characters or fewer form the last line, which gets no
						// soft break.
						cutLen = orgLen - k;
					}

					orgLn = tmpStr.Substring(k, cutLen);
					// Tabs and spaces are made literal again inside the line, since only
					// whitespace at a line end must stay encoded.
					orgLn = orgLn.Replace("=09","\t");
					orgLn = orgLn.Replace("=20"," ");

					crLn = "";
					int len = orgLn.Length;
					lastChar = orgLn.Substring(len - 1, 1);
					// Quoted-printable requires whitespace at the end of a line to be encoded, so
					// only that last character is escaped again; a chunk ending in "=20" becomes "
					// " above and then "=20" once more here.
					switch(lastChar) {
						case "\t":
							crLn = orgLn.Substring(0, len -1) + "=09";
							break;
						case " ":
							crLn = orgLn.Substring(0, len -1) + "=20";
							break;
						default:
							crLn = orgLn;
							break;
					}

					sb.Append(crLn);

					k += cutLen;
					// Only chunks before the last get the soft break, so the output never ends
					// with '='.
					if(k < orgLen) {
						sb.Append("=");
						sb.Append(CRLF);
					}
				}
			} else {
				orgLn = tmpStr;
				// Empty input gives an empty result, which also keeps Substring from running on a
				// zero-length line.
				if(orgLn != "") {
					orgLn = orgLn.Replace("=09","\t");
					orgLn = orgLn.Replace("=20"," ");
					crLn = "";
					int len = orgLn.Length;
					lastChar = orgLn.Substring(len - 1, 1);
					switch (lastChar) {
						case "\t":
							crLn = orgLn.Substring(0, len - 1) + "=09";
							break;
						case " ":
							crLn = orgLn.Substring(0, len - 1) + "=20";
							break;
						default:
							crLn = orgLn;
							break;
					}
					sb.Append(crLn);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// 文字列をQuotedPrintableエンコードします
		/// </summary>
		/// <param name="srcText">エンコードする文字列</param>
		/// <param name="srcEncoding">エンコードする文字列の文字コード</param>
		/// <returns>エンコードした文字列（失敗時："")</returns>
		public String EncodeFromString(String srcText, Encoding srcEncoding) {
			if(srcText == "") {
				return "";
			}

			StringBuilder sb = new StringBuilder();
			string srcTempText = srcText;
			// CRLF, CR and LF are all reduced to CR before the split, so each line is encoded
			// without its break and rejoined with CRLF; "a\nb" becomes "a", CRLF, "b". Consecutive
			// breaks give empty lines, which encode to empty strings.
			srcTempText = srcTempText.Replace(CRLF, "\r");
			srcTempText = srcTempText.Replace("\n", "\r");
			string[] srcLines = srcTempText.Split('\r');

			for(int i = 0; i < srcLines.Length; i++) {
				string tmpLine = srcLines[i];
				
				Byte[] tmpBytes = srcEncoding.GetBytes(tmpLine);
				string dstLine = EncodeFromBytes(tmpBytes);
				sb.Append(dstLine);
				// No CRLF follows the last line, so input ending with a break leaves a final empty
				// line and the output ends with CRLF.
				if(i < srcLines.Length - 1) {
					sb.Append(CRLF);
				}
			}
			
			return sb.ToString();
		}

		/// <summary>
		/// QuotedPrintable形式の文字列をバイト配列に変換します
		/// </summary>
		/// <param name="srcText">変換する文字列</param>
		/// <returns>変換後のバイト配列</returns>
		public Byte[] DecodeToBytes(String srcText) {
			bool detectedError;
			return DecodeToBytes(srcText, out detectedError);
		}

		/// <summary>
		/// QuotedPrintable形式の文字列をバイト配列に変換します
		/// </summary>
		/// <param name="srcText">変換する文字列</param>
		/// <param name="detectedError">エラー発生時：true エラー未発生時：false</param>
		/// <returns>変換後のバイト配列</returns>
		public Byte[] DecodeToBytes(String srcText, out bool detectedError) {
			detectedError = false;
			
			string srcTempText = srcText;
			MemoryStream ms = new MemoryStream(1024);
			// Breaks are first unified as CR so that '=' followed by any break style is removed as
			// a soft break, joining wrapped lines; remaining hard breaks are then written as CRLF.
			srcTempText = srcTempText.Replace(CRLF, "\r");
			srcTempText = srcTempText.Replace("\n", "\r");
			srcTempText = srcTempText.Replace("=\r","");
			srcTempText = srcTempText.Replace("\r", CRLF);
			int i = 0;
			while(i < srcTempText.Length) {
				// An '=' followed by two hex digits becomes that byte, so "=3D" yields 0x3D and
				// the index moves past all three characters.
				if(srcTempText.Substring(i, 1) == "=") {
					try {
						string tmp = srcTempText.Substring(i + 1, 2);
						ms.WriteByte(Convert.ToByte(tmp, 16));
						i += 3;
					} catch {
						try {
							string tmp1 = srcTempText.Substring(i, 1);
							ms.WriteByte(Convert.ToByte(Char.Parse(tmp1)));
						} catch {
						}
						i += 1;
						detectedError = true;
					}
				} else {
					// Other characters are written as their code value; Convert.ToByte throws for
					// characters above 0xFF, which are then skipped with detectedError set.
					try {
						string tmp2 = srcTempText.Substring(i, 1);
						ms.WriteByte(Convert.ToByte(Char.Parse(tmp2)));
					} catch {
						detectedError = true;
					}
					i += 1;
				}
			}
			// The result is raw bytes; turning them into text is left to DecodeToSting and its
			// encoding.
			return ms.ToArray();
		}

		/// <summary>
		/// QuotedPrintable形式の文字列を通常文字列に変換します
		/// </summary>
		/// <param name="srcText">変換する文字列</param>
		/// <param name="dstEncoding">変換後の文字列の文字コード</param>
		/// <returns>変換後の文字列</returns>
		public string DecodeToSting(String srcText, Encoding dstEncoding) {
			bool dummy;
			return DecodeToSting(srcText, dstEncoding, out dummy);
		}

		/// <summary>
		/// QuotedPrintable形式の文字列を通常文字列に変換します
		/// </summary>
		/// <param name="srcText">変換する文字列</param>
		/// <param name="dstEncoding">変換後の文字列の文字コード</param>
		/// <param name="detectedError">エラー発生時：true エラー未発生時：false</param>
		/// <returns>変換後の文字列</returns>
		public string DecodeToSting(String srcText, Encoding dstEncoding, out bool detectedError) {
			detectedError = false;
			string retText = "";

			Byte[] tmpBytes = null;
			tmpBytes = DecodeToBytes(srcText, out detectedError);

			// An error flag from DecodeToBytes is passed out, yet whatever bytes were decoded are
			// still turned into text.
			retText = dstEncoding.GetString(tmpBytes);

			return retText;
		}

		/// <summary>
		/// エンコード用のテーブルを作成する
		/// </summary>
		private void setupDataForEncode() {
			// Every byte value starts as '=' plus two uppercase hex digits, so 10 becomes "=0A".
			for(int i = 0; i <= 0xFF; i++) {
				_encText[i] = "=" + i.ToString("X2");
			}

			// 印字可能な文字の範囲
			_encText[0x21] = "!";
			_encText[0x22] = "\"";
			_encText[0x23] = "#";
			_encText[0x24] = "$";
			_encText[0x25] = "%";
			_encText[0x26] = "&";
			_encText[0x27] = "'";
			_encText[0x28] = "(";
			_encText[0x29] = ")";
			_encText[0x2A] = "*";
			_encText[0x2B] = "+";
			_encText[0x2C] = ",";
			_encText[0x2D] = "-";
			_encText[0x2E] = ".";
			_encText[0x2F] = "/";
			_encText[0x30] = "0";
			_encText[0x31] = "1";
			_encText[0x32] = "2";
			_encText[0x33] = "3";
			_encText[0x34] = "4";
			_encText[0x35] = "5";
			_encText[0x36] = "6";
			_encText[0x37] = "7";
			_encText[0x38] = "8";
			_encText[0x39] = "9";
			_encText[0x3A] = ":";
			_encText[0x3B] = ";";
			_encText[0x3C] = "<";
			// '=' keeps its escape because it introduces escapes; space, tab and every byte
			// outside 0x21 to 0x7E also stay escaped.
			_encText[0x3D] = "=3D";
			_encText[0x3E] = ">";
			_encText[0x3F] = "?";
			_encText[0x40] = "@";
			_encText[0x41] = "A";
			_encText[0x42] = "B";
			_encText[0x43] = "C";
			_encText[0x44] = "D";
			_encText[0x45] = "E";
			_encText[0x46] = "F";
			_encText[0x47] = "G";
			_encText[0x48] = "H";
			_encText[0x49] = "I";
			_encText[0x4A] = "J";
			_encText[0x4B] = "K";
			_encText[0x4C] = "L";
			_encText[0x4D] = "M";
			_encText[0x4E] = "N";
			_encText[0x4F] = "O";
			_encText[0x50] = "P";
			_encText[0x51] = "Q";
			_encText[0x52] = "R";
			_encText[0x53] = "S";
			_encText[0x54] = "T";
			_encText[0x55] = "U";
			_encText[0x56] = "V";
			_encText[0x57] = "W";
			_encText[0x58] = "X";
			_encText[0x59] = "Y";
			_encText[0x5A] = "Z";
			_encText[0x5B] = "[";
			_encText[0x5C] = "\\";
			_encText[0x5D] = "]";
			_encText[0x5E] = "^";
			_encText[0x5F] = "_";
			_encText[0x60] = "`";
			_encText[0x61] = "a";
			_encText[0x62] = "b";
			_encText[0x63] = "c";
			_encText[0x64] = "d";
			_encText[0x65] = "e";
			_encText[0x66] = "f";
			_encText[0x67] = "g";
			_encText[0x68] = "h";
			_encText[0x69] = "i";
			_encText[0x6A] = "j";
			_encText[0x6B] = "k";
			_encText[0x6C] = "l";
			_encText[0x6D] = "m";
			_encText[0x6E] = "n";
			_encText[0x6F] = "o";
			_encText[0x70] = "p";
			_encText[0x71] = "q";
			_encText[0x72] = "r";
			_encText[0x73] = "s";
			_encText[0x74] = "t";
			_encText[0x75] = "u";
			_encText[0x76] = "v";
			_encText[0x77] = "w";
			_encText[0x78] = "x";
			_encText[0x79] = "y";
			_encText[0x7A] = "z";
			_encText[0x7B] = "{";
			_encText[0x7C] = "|";
			_encText[0x7D] = "}";
			_encText[0x7E] = "~";
		}
	}
}
