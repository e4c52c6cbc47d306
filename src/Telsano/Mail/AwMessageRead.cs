/*
 * Splits a raw mail message at its first blank line into header text and body text, and parses
 * each with the header and body readers using a fallback character encoding. All the parsing runs
 * once, from the constructor, so the properties only hand out stored results. The header reader
 * must be built first, because the body reader is given the Content-Type,
 * Content-Transfer-Encoding and Content-Disposition values taken from it.
 */
using System;
using System.Text;


namespace Telsano.Mail
{
    public class AwMessageRead
    {
        #region 定数(プライベート)定義
        private const string CRLF = "\r\n";
        private const int PARTS_MAX_COUNT = 1024;
        #endregion


        #region 内部変数定義
        private AwHeaderRead _header = null;
        private AwBodyRead _body = null;

        private string _srcMessage = "";
        private string _headerText = "";
        private string _bodyText = "";

        /// <summary>
        /// Fallback encoding passed to both readers; the one-argument constructor keeps ASCII.
        /// </summary>
        private Encoding _charsetEnc = Encoding.ASCII;
        #endregion


        #region プロパティ定義
        /// <summary>
        /// メール情報
        /// </summary>
        public string SrcMessage
        {
            get { return _srcMessage; }
        }

        public string HeaderText
        {
            get { return _headerText; }
        }

        public string BodyText
        {
            get { return _bodyText; }
        }

        public AwHeaderRead Header
        {
            get { return _header; }
        }

        public AwBodyRead Body
        {
            get { return _body; }
        }
        #endregion


        #region コンストラクタ
        public AwMessageRead(string srcMessage)
        {
            _srcMessage = srcMessage;
            _charsetEnc = Encoding.ASCII;
            analyze();
        }

        public AwMessageRead(string srcMessage, Encoding defaultCharsetEnc)
        {
            _srcMessage = srcMessage;
            _charsetEnc = defaultCharsetEnc;
            analyze();
        }
        #endregion


        #region [analyze ] メソッド
        private void analyze()
        {
            // An empty message still gets empty header and body readers, so Header and Body are
            // non-null after construction, while HeaderText and BodyText stay empty.
            if (_srcMessage == "")
            {
                _header = new AwHeaderRead("", this._charsetEnc);
                _body = new AwBodyRead("", "", "", "", this._charsetEnc);
                return;
            }


            // The separator is CRLF CRLF, so bodyPos + 4 skips exactly those four characters.
            // Example: "A: b\r\n\r\nhi" gives bodyPos 4, header "A: b" and body "hi".
            int bodyPos = _srcMessage.IndexOf(CRLF + CRLF);
            // A separator at position 0, or none at all, falls through to the else branch, which
            // parses the whole text as header and leaves HeaderText and BodyText empty.
            if (0 < bodyPos)
            {
                _headerText = _srcMessage.Substring(0, bodyPos);
                _bodyText = _srcMessage.Substring(bodyPos + 4);

                _header = new AwHeaderRead(_headerText, this._charsetEnc);
                _body = new AwBodyRead(_bodyText, _header.Content_Type, _header.Content_Transfer_Encoding, _header.Content_Disposition, this._charsetEnc);
            }
            else
            {
                _header = new AwHeaderRead(_srcMessage, this._charsetEnc);
                _body = new AwBodyRead("", "", "", "", this._charsetEnc);
            }
        }
        #endregion
    }
}
