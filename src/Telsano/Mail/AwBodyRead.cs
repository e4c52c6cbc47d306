/*
 * Holds one body part as it arrived, still encoded, together with the header values handed in for
 * it: content type, transfer encoding, disposition and charset encoding. All values are fixed in
 * the constructor, and only BodyText is exposed.
 */
using System;
using System.Text;


namespace Telsano.Mail
{
    public class AwBodyRead
    {
        #region 内部変数定義
        private string _bodyText = "";
        private string _contentType = "";
        private string _contentTransferEncoding = "";
        private string _contentDisposition = "";

        /// <summary>
        /// Replaced by the constructor argument, so ASCII holds only until construction finishes.
        /// </summary>
        private Encoding _charsetEnc = Encoding.ASCII;
        #endregion


        #region プロパティ定義
        /// <summary>
        /// ヘッダの後に続く本文(エンコードされたまま)
        /// </summary>
        public string BodyText
        {
            get { return _bodyText; }
        }
        #endregion


        #region コンストラクタ
        /// <summary>
        /// Stores every argument as given; nothing is checked, so null values pass straight
        /// through.
        /// </summary>
        public AwBodyRead(string bodyText, string contentType, string contentTransferEncoding, string contentDisposition, Encoding charsetEnc)
        {
            _bodyText = bodyText;
            _contentType = contentType;
            _contentTransferEncoding = contentTransferEncoding;
            _contentDisposition = contentDisposition;
            _charsetEnc = charsetEnc;
        }
        #endregion
    }
}
