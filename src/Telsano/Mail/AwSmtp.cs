/*
 * Extends AwSmtpLE with SMTP authentication and implicit TLS. OpenStream wraps the network stream
 * in an SslStream when Smtps is set. Hello then sends EHLO, reads the AUTH mechanisms the server
 * lists and runs the first mechanism that is both enabled here and offered by the server, in the
 * fixed order CRAM-MD5, LOGIN, PLAIN. Each mechanism exchanges Base64 lines through sendAuthText
 * and succeeds only on a 235 reply. Setting Smtps also switches Port between 25 and 465.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;


namespace Telsano.Mail
{
    /// <summary>
    /// SMTP 認証 (CRAM-MD5/LOGIN/PLAIN) と SMTPS に対応した AwSmtpLE
    /// </summary>
    public class AwSmtp : AwSmtpLE
    {
        #region 定数(プライベート)定義
        private const string CRLF = "\r\n";

        private const int PORT_SMTP = 25;
        private const int PORT_SMTPS = 465;
        #endregion


        #region 内部変数定義
        private bool _auth = false;
        private bool _authCramMd5 = false;
        private bool _authLogin = false;
        private bool _authPlain = false;
        private bool _smtps = false;

        private string _userId = "";
        private string _password = "";
        #endregion


        #region プロパティ定義
        public bool Auth
        {
            get { return _auth; }
            set { _auth = value; }
        }

        public bool AuthCramMd5
        {
            get { return _authCramMd5; }
            set { _authCramMd5 = value; }
        }

        public bool AuthLogin
        {
            get { return _authLogin; }
            set { _authLogin = value; }
        }

        public bool AuthPlain
        {
            get { return _authPlain; }
            set { _authPlain = value; }
        }

        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// SMTPS (465番ポートで TLS 接続) を使用する
        /// </summary>
        public bool Smtps
        {
            get { return _smtps; }
            set
            {
                _smtps = value;
                // Overwrites Port, so a non-standard port must be set after Smtps.
                Port = _smtps ? PORT_SMTPS : PORT_SMTP;
            }
        }
        #endregion


        #region [OpenStream ] メソッド
        /// <summary>
        /// Returns the plain stream unless Smtps is set. With leaveInnerStreamOpen false, disposing
        /// the SslStream also closes the network stream. The server certificate must match the
        /// Server name, and a failed handshake throws out of AuthenticateAsClient.
        /// </summary>
        protected override Stream OpenStream(NetworkStream stream)
        {
            if (_smtps == false)
                return stream;

            // サーバ証明書は通常どおり検証する
            SslStream sslStream = new SslStream(stream, false);
            sslStream.AuthenticateAsClient(Server);
            return sslStream;
        }
        #endregion


        #region [Hello ] メソッド
        /// <summary>
        /// Without Auth the base greeting is used. With Auth, a reply not starting with 250, or no
        /// shared mechanism, returns false.
        /// </summary>
        protected override bool Hello()
        {
            if (_auth == false)
                return base.Hello();

            sendCommandText("EHLO " + Server + CRLF);
            string Response = receiveResponseText();
            if (Response.StartsWith("250") == false)
                return false;

            // チェックされていて、サーバが対応している最初の方式で認証する
            string mechanisms = " " + getAuthMechanisms(Response) + " ";
            if (_authCramMd5 && mechanisms.Contains(" CRAM-MD5 "))
                return authCramMd5();
            if (_authLogin && mechanisms.Contains(" LOGIN "))
                return authLogin();
            if (_authPlain && mechanisms.Contains(" PLAIN "))
                return authPlain();

            // Reached when no enabled mechanism is offered; no AUTH command is sent.
            return false;
        }
        #endregion


        #region 認証メソッド
        /// <summary>
        /// EHLO 応答の AUTH 行から認証方式を取り出す
        /// </summary>
        private string getAuthMechanisms(string response)
        {
            // Collects the mechanisms from every AUTH line. Example: "250-AUTH LOGIN PLAIN"
            // becomes "LOGIN PLAIN", and a second "250 AUTH=CRAM-MD5" line adds CRAM-MD5.
            string mechanisms = "";
            string[] lines = response.Split(new string[] { CRLF }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                // Nine characters is the reply code with its separator (4) plus "AUTH " (5);
                // shorter lines cannot hold a mechanism, and the check keeps Substring in range.
                if (lines[i].Length < 9)
                    continue;
                // Drops the "250-" or "250 " prefix and upper-cases the rest, so "auth login" is
                // also found.
                string line = lines[i].Substring(4).ToUpper();
                if (line.StartsWith("AUTH ") || line.StartsWith("AUTH="))
                    mechanisms += " " + line.Substring(5);
            }
            return mechanisms.Trim();
        }

        private bool authCramMd5()
        {
            sendCommandText("AUTH CRAM-MD5" + CRLF);
            string Response = receiveResponseText();
            if (Response.StartsWith("334") == false)
                return false;

            // The challenge follows "334 " and is Base64; text that is not valid Base64 makes
            // FromBase64String throw.
            byte[] challenge = Convert.FromBase64String(Response.Substring(4).Trim());
            HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(_password));
            // BitConverter yields text such as "0A-1B", which becomes "0a1b": lowercase hex with
            // no separators.
            string digest = BitConverter.ToString(hmac.ComputeHash(challenge)).Replace("-", "").ToLower();

            // Sends "userid digest" Base64-encoded and expects 235.
            return sendAuthText(_userId + " " + digest, "235");
        }

        /// <summary>
        /// Three round trips: AUTH LOGIN expects 334, the user id expects 334 again, and the
        /// password expects 235.
        /// </summary>
        private bool authLogin()
        {
            sendCommandText("AUTH LOGIN" + CRLF);
            if (receiveResponseText().StartsWith("334") == false)
                return false;
            if (sendAuthText(_userId, "334") == false)
                return false;
            return sendAuthText(_password, "235");
        }

        private bool authPlain()
        {
            sendCommandText("AUTH PLAIN" + CRLF);
            if (receiveResponseText().StartsWith("334") == false)
                return false;
            // NUL-separated credentials with an empty first field, sent as one Base64 line.
            return sendAuthText("\0" + _userId + "\0" + _password, "235");
        }

        /// <summary>
        /// Base64 にした認証文字列を送り、応答コードを確認する
        /// </summary>
        private bool sendAuthText(string text, string code)
        {
            // Text is UTF-8 encoded before Base64, so non-ASCII credentials are sent as their
            // UTF-8 bytes.
            sendCommandText(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + CRLF);
            return receiveResponseText().StartsWith(code);
        }
        #endregion
    }
}
