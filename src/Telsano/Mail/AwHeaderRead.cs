/*
 * Splits a raw header block into fields once, at construction, and copies the values of the
 * well-known ones into read-only properties that never change afterwards. Both constructors store
 * the text and encodings before calling analyze, which depends on them. analyze relies on
 * AwMessageProcessing to split fields and extract names, values, parameters and the Received date,
 * and on AwArrayConvert to grow the repeated To, Cc, Bcc and Received lists. GetFieldValue parses
 * the stored text again to look up any field by name, so it also reaches fields that analyze does
 * not keep.
 */
using System;
using System.Text;
using Telsano.Utility;

namespace Telsano.Mail
{
	public class AwHeaderRead
	{
		//*** Field ***
		string[] _received;
		/// <summary>
		/// Holds the split fields in header order; stays null when the header text is empty,
		/// because analyze returns before setting it.
		/// </summary>
		string[] _fields;
		string _srcText = "";
		string _from = "";
		string _sender = "";
		string _reply_To = "";
		string _to = "";
		string _cc = "";
		string _bcc = "";
		string _subject = "";
		string _date = "";
		string _message_Id = "";
		string _in_Reply_To = "";
		string _references = "";
		string _return_Path = "";

		string _mime_Version = "";
		string _content_Type = "";
		string _content_Transfer_Encoding = "";
		string _content_Disposition = "";

		string _lastReceivedDate = "";

		string _charset = "";
		string _boundary = "";
		string _filename = "";
		string _name = "";

		/// <summary>
		/// Fallback used when Content-Type gives no charset or one the framework cannot resolve.
		/// </summary>
		Encoding _defaultCharsetEnc = Encoding.ASCII;
		/// <summary>
		/// Holds ASCII until analyze runs, then either the encoding named by the charset parameter
		/// or the fallback.
		/// </summary>
		Encoding _charsetEnc = Encoding.ASCII;

		//*** Constructor ***
		public AwHeaderRead(string headerText)
		{
			this._srcText = headerText;
			this._defaultCharsetEnc = Encoding.ASCII;
			this._charsetEnc = Encoding.ASCII;
			this.analyze();
		}

		/// <summary>
		/// Lets the caller choose the fallback, which also becomes CharsetEnc when the charset is
		/// missing or unknown.
		/// </summary>
		public AwHeaderRead(string headerText, Encoding defaultCharsetEnc)
		{
			this._srcText = headerText;
			this._defaultCharsetEnc = defaultCharsetEnc;
			this._charsetEnc = defaultCharsetEnc;
			this.analyze();
		}

		//*** Property ***
		public string HeaderText
		{
			get
			{
				return this._srcText;
			}
		}

		public string From
		{
			get
			{
				return this._from;
			}
		}

		public string Sender
		{
			get
			{
				return this._sender;
			}
		}

		public string Reply_To
		{
			get
			{
				return this._reply_To;
			}
		}

		public string To
		{
			get
			{
				return this._to;
			}
		}

		public string Cc
		{
			get
			{
				return this._cc;
			}
		}

		public string Bcc
		{
			get
			{
				return this._bcc;
			}
		}

		public string Subject
		{
			get
			{
				return this._subject;
			}
		}

		public string Date
		{
			get
			{
				return this._date;
			}
		}

		public string Message_Id
		{
			get
			{
				return this._message_Id;
			}
		}

		public string In_Reply_To
		{
			get
			{
				return this._in_Reply_To;
			}
		}

		public string References
		{
			get
			{
				return this._references;
			}
		}

		public string Return_Path
		{
			get
			{
				return this._return_Path;
			}
		}

		/// <summary>
		/// Null when the header is empty or has no Received field; otherwise one entry per Received
		/// field in header order.
		/// </summary>
		public string[] Received
		{
			get
			{
				return this._received;
			}
		}

		public string MIME_Version
		{
			get
			{
				return this._mime_Version;
			}
		}

		public string Content_Type
		{
			get
			{
				return this._content_Type;
			}
		}

		public string Content_Transfer_Encoding
		{
			get
			{
				return this._content_Transfer_Encoding;
			}
		}

		public string Content_Disposition
		{
			get
			{
				return this._content_Disposition;
			}
		}

		public string[] Fields
		{
			get
			{
				return this._fields;
			}
		}

		public string LastReceivedDate
		{
			get
			{
				return this._lastReceivedDate;
			}
		}

		public string Charset
		{
			get
			{
				return this._charset;
			}
		}

		public string Boundary
		{
			get
			{
				return this._boundary;
			}
		}

		public string Filename
		{
			get
			{
				return this._filename;
			}
		}

		public string Name
		{
			get
			{
				return this._name;
			}
		}

		public Encoding CharsetEnc
		{
			get
			{
				return this._charsetEnc;
			}
		}

		//*** Method ***
		public string GetFieldValue(string fieldName)
		{
			// Parses the stored text on every call instead of reusing _fields; names match
			// case-insensitively and the first match wins, so a repeated field such as To yields
			// only its first value, unlike the joined To property.
			string retVal = "";
			string srcText = this._srcText;

			// Empty text or an empty name returns an empty string without parsing; an unmatched
			// name also ends with the empty string.
			if ((srcText == "")||(fieldName == ""))
			{
				return "";
			}

			//抽出(ネスト無視)
			string[] errFieldArray = AwMessageProcessing.ConvertToFieldArray(srcText);

			if (errFieldArray != null)
			{
				for (int i = 0; i < errFieldArray.Length; i++)
				{
					string errField = errFieldArray[i].Trim();
					string errFieldName = AwMessageProcessing.GetFieldName(errField);

					if (errFieldName.ToLower() == fieldName.ToLower())
					{
						retVal = AwMessageProcessing.GetFieldValue(errField);
						break;
					}
				}
			}

			return retVal;
		}

		//解析
		private void analyze()
		{
			//解析するテキストがない場合
			if (this._srcText == "")
			{
				// Leaves every string property empty and both _fields and _received null.
				return;
			}

			string srcText = this._srcText;
			int receivedCou = 0;
			int toCou = 0;
			int ccCou = 0;
			int bccCou = 0;
			// Each array starts with one empty slot, so the first occurrence, which grows it to
			// length 1, reuses that slot; with no occurrence the lone empty entry later joins to
			// an empty string.
			string[] toArray = {""};
			string[] ccArray = {""};
			string[] bccArray = {""};

			//抽出
			string[] fieldArray = AwMessageProcessing.ConvertToFieldArray(srcText);

			this._fields = fieldArray;

			// Single-valued fields are overwritten on repeat, so the last occurrence wins; To, Cc,
			// Bcc and Received instead grow their arrays by one per occurrence.
			for(int i = 0; i < fieldArray.Length; i++)
			{
				string field = fieldArray[i].Trim();
				string fieldName = AwMessageProcessing.GetFieldName(field);
				string fieldValue = AwMessageProcessing.GetFieldValue(field);

				switch (fieldName.ToLower())
				{
					case "from":
						this._from = fieldValue;
						break;
					case "sender":
						this._sender = fieldValue;
						break;
					case "reply-to":
						this._reply_To = fieldValue;
						break;
					case "to":
						toCou++;
						toArray = AwArrayConvert.ConvertArrayLength(toArray, toCou);
						toArray[toCou - 1] = fieldValue;
						break;
					case "cc":
						ccCou++;
						ccArray = AwArrayConvert.ConvertArrayLength(ccArray, ccCou);
						ccArray[ccCou - 1] = fieldValue;
						break;
					case "bcc":
						bccCou++;
						bccArray = AwArrayConvert.ConvertArrayLength(bccArray, bccCou);
						bccArray[bccCou - 1] = fieldValue;
						break;
					case "subject":
						this._subject = fieldValue;
						break;
					case "date":
						this._date = fieldValue;
						break;
					case "message-id":
						this._message_Id = fieldValue;
						break;
					case "in-reply-to":
						this._in_Reply_To = fieldValue;
						break;
					case "references":
						this._references = fieldValue;
						break;
					case "return-path":
						this._return_Path = fieldValue;
						break;
					case "received":
						receivedCou++;
						// _received starts null, and ConvertArrayLength turns null into a fresh
						// array of the requested length.
						this._received = AwArrayConvert.ConvertArrayLength(this._received, receivedCou);
						this._received[(receivedCou - 1)] = fieldValue;
						break;
					case "mime-version":
						this._mime_Version = fieldValue;
						break;
					case "content-type":
						this._content_Type = fieldValue;
						break;
					case "content-transfer-encoding":
						this._content_Transfer_Encoding = fieldValue;
						break;
					case "content-disposition":
						this._content_Disposition = fieldValue;
						break;
				}
			}

			if (this._received != null)
			{
				// Index 0 is the topmost Received field; each relaying server adds its line at the
				// top, so this is the date of the latest hop.
				this._lastReceivedDate = AwMessageProcessing.GetRfcDateValue(this._received[0]);
			}

			// To
			string toValue = "";
			int i1;
			for (i1 = 0; i1 < toArray.Length; i1++)
			{
				toValue = toValue + toArray[i1] + ", ";
			}
			// Example: To values a and b build "a, b, ", which Trim turns into "a, b," and TrimEnd
			// into "a, b"; with no To field ", " becomes an empty string.
			this._to = toValue.Trim().TrimEnd(',');
			// Cc
			string ccValue = "";
			int i2;
			for (i2 = 0; i2 < ccArray.Length; i2++)
			{
				ccValue = ccValue + ccArray[i2] + ", ";
			}
			this._cc = ccValue.Trim().TrimEnd(',');
			// Bcc
			string bccValue = "";
			int i3;
			for (i3 = 0; i3 < bccArray.Length; i3++)
			{
				bccValue = bccValue + bccArray[i3] + ", ";
			}
			this._bcc = bccValue.Trim().TrimEnd(',');

			//各属性取得
			//-- Content-Type
			this._charset = AwMessageProcessing.GetParameterValue(this._content_Type, "charset");
			// Like charset, boundary is read after the loop and so comes from the last
			// Content-Type field; filename and name below follow the same rule.
			this._boundary = AwMessageProcessing.GetParameterValue(this._content_Type, "boundary");
			//-- Content-Disposition
			this._filename = AwMessageProcessing.GetParameterValue(this._content_Disposition, "filename");

			//-- Content-Type
			this._name = AwMessageProcessing.GetParameterValue(this._content_Type, "name");

			// Encoding.GetEncoding throws for a name the framework does not know, so such a
			// charset falls back to the default encoding instead of failing the parse.
			if (this._charset != "")
			{
				try
				{
					this._charsetEnc = Encoding.GetEncoding(this._charset);
				}
				catch (Exception)
				{
					this._charsetEnc = this._defaultCharsetEnc;
				}
			}
			else
			{
				this._charsetEnc = this._defaultCharsetEnc;
			}
		}
	}
}
