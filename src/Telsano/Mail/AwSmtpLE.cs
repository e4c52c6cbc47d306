/*
 * SMTP client over TCP that sends a complete, already formatted mail message. Connect reads the
 * 220 greeting and calls Hello. SendMessage then parses the message with AwMessageRead, pulls
 * envelope addresses out of From, To, Cc and Bcc with a regular expression, removes the Bcc header
 * lines, and runs MAIL FROM, RCPT TO and DATA. OpenStream and Hello are virtual, and
 * sendCommandText and receiveResponseText are protected, so a subclass can wrap the stream or
 * replace the greeting while using the same reply handling.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;


namespace Telsano.Mail
{
    public class AwSmtpLE
    {
        #region 定数(プライベート)定義
        private const string CRLF = "\r\n";

        private const int BUFFER_MAX_USER = 64;
        private const int BUFFER_MAX_DOMAIN = 64;
        private const int BUFFER_MAX_PATH = 256;
        private const int BUFFER_MAX_COMMAND_LINE = 512;
        private const int BUFFER_MAX_REPLY_LINE = 512;
        /// <summary>
        /// sendMessageText writes text in slices of this many characters.
        /// </summary>
        private const int BUFFER_MAX_TEXT_LINE = 1000;
        #endregion


        #region 内部変数定義
        private TcpClient _tc = null;
        private Stream _stream = null;

        private string _server = "";
        private int _port = 25;
        private int _timeout = 60000;
        #endregion


        #region プロパティ定義
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }
        #endregion


        #region コンストラクタ
        public AwSmtpLE()
        {
        }
        #endregion


        #region [Connect ] メソッド
        public bool Connect()
        {
            bool result = true;

            if (_server == "")
                return false;

            _tc = new TcpClient();
            _tc.ReceiveTimeout = _timeout;
            _tc.SendTimeout = _timeout;
            // Sets the socket send buffer to 1 MiB.
            _tc.SendBufferSize = 1024 * 1024;


            try
            {
                _tc.Connect(_server, _port);
                _stream = OpenStream(_tc.GetStream());
            }
            catch
            {
                // On a failed connect there is no stream yet, so Close sends nothing and only
                // releases the client.
                Close();
                return false;
            }


            string Response = receiveResponseText();
            if (Response.StartsWith("220") == false)
                result = false;

            // Hello runs even after a bad greeting. After any failure QUIT is sent and false is
            // returned, but the socket stays open until Close.
            if (Hello() == false)
                result = false;


            if (result == false)
                sendCommandText("QUIT" + CRLF);
            return result;
        }
        #endregion


        #region [OpenStream ] [Hello ] メソッド
        /// <summary>
        /// Hook run on the newly connected stream before the greeting is read; the base returns it
        /// unchanged, and whatever it returns is used for every later read and write.
        /// </summary>
        protected virtual Stream OpenStream(NetworkStream stream)
        {
            return stream;
        }

        protected virtual bool Hello()
        {
            // Sends HELO with the configured server name as its argument and accepts only a reply
            // starting with 250.
            sendCommandText("HELO " + _server + CRLF);
            return receiveResponseText().StartsWith("250");
        }
        #endregion


        #region [Close ] メソッド
        public bool Close()
        {
            bool result = true;
            // Sends QUIT without reading the reply, then closes the client; an error while closing
            // makes the result false.
            sendCommandText("QUIT" + CRLF);
            try
            {
                _tc.Close();
            }
            catch
            {
                result = false;
            }
            finally
            {
                _stream = null;
                _tc = null;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();

            return result;
        }

        public void ForciblyClose()
        {
            try
            {
                _tc.Close();
            }
            catch
            {
            }
            finally
            {
                _stream = null;
                _tc = null;
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        #endregion


        #region [SendMessage ] メソッド
        public bool SendMessage(string message)
        {
            return SendMessage(message, Encoding.ASCII);
        }

        public bool SendMessage(string message, Encoding enc)
        {
            // An empty message is rejected before any command goes out. Without a connection every
            // send fails, the DATA reply is empty, and false is returned.
            if (message == "")
                return false;
            bool result = true;
            string Response = "";

            AwMessageRead mm = new AwMessageRead(message, enc);

            //送信先E-Mailアドレスの抽出
            string headerFrom = mm.Header.From;
            string headerTo = mm.Header.To;
            string headerCc = mm.Header.Cc;
            string headerBcc = mm.Header.Bcc;

            string pattern = @"[\w.-]+@([\w.-]+\.)+\w+";
            Regex regex = new Regex(pattern);
            Match mFrom = regex.Match(headerFrom);
            MatchCollection mTo = regex.Matches(headerTo);
            MatchCollection mCc = regex.Matches(headerCc);
            MatchCollection mBcc = regex.Matches(headerBcc);


            // A null field list aborts before anything is sent. Every field whose name starts with
            // "bcc:" in any letter case is left out, so Bcc recipients get the mail without being
            // listed in it.
            string[] srcLines = mm.Header.Fields;
            if (srcLines == null)
                return false;
            string newHeader = "";
            for (int i = 0; i < srcLines.Length; i++)
                if (srcLines[i].ToLower().StartsWith("bcc:") == false)
                    newHeader += srcLines[i] + CRLF;

            string newBody = mm.Body.BodyText;
            // The body is cut at its first CRLF dot CRLF, or a trailing CRLF dot is trimmed, so
            // the terminator added at DATA is the only one. Example: "Hi\r\n." becomes "Hi".
            int endTagCharIndex = newBody.IndexOf(@"" + CRLF + @"." + CRLF + "");
            if (0 <= endTagCharIndex)
                newBody = newBody.Substring(0, endTagCharIndex);
            else if (newBody.EndsWith(@"" + CRLF + @"."))
            {
                newBody = newBody.TrimEnd('.');
                newBody = newBody.TrimEnd('\n');
                newBody = newBody.TrimEnd('\r');
            }

            // Each kept header line already ends with CRLF, so the extra CRLF forms the blank line
            // that separates header and body.
            string newMessage = newHeader + CRLF + newBody;




            try
            {
                // A reply other than 250 only clears result; the later RCPT TO commands and DATA
                // are still sent.
                sendCommandText("MAIL FROM:<" + mFrom.Value + ">" + CRLF);
                Response = receiveResponseText();
                if (Response.StartsWith("250") == false)
                    result = false;


                for (int i = 0; i < mTo.Count; i++)
                {
                    sendCommandText("RCPT TO:<" + mTo[i].Value + ">" + CRLF);
                    Response = receiveResponseText();
                    if (Response.StartsWith("250") == false)
                        result = false;
                }
                for (int i = 0; i < mCc.Count; i++)
                {
                    sendCommandText("RCPT TO:<" + mCc[i].Value + ">" + CRLF);
                    Response = receiveResponseText();
                    if (Response.StartsWith("250") == false)
                        result = false;
                }
                for (int i = 0; i < mBcc.Count; i++)
                {
                    sendCommandText("RCPT TO:<" + mBcc[i].Value + ">" + CRLF);
                    Response = receiveResponseText();
                    if (Response.StartsWith("250") == false)
                        result = false;
                }


                sendCommandText("DATA" + CRLF);
                Response = receiveResponseText();
                // DATA が拒否されたらメッセージを送らない
                if (Response.StartsWith("354") == false)
                    return false;

                // The message is followed by CRLF dot CRLF to end DATA and is encoded with the
                // given encoding; the final 250 reply confirms the server accepted it.
                sendMessageText(newMessage + "" + CRLF + "." + CRLF + "", enc);
                Response = receiveResponseText();
                if (Response.StartsWith("250") == false)
                    result = false;
            }
            catch
            {
                result = false;
            }


            return result;
        }
        #endregion



        #region [sendCommandText ] メソッド
        protected bool sendCommandText(string command)
        {
            return sendMessageText(command, Encoding.ASCII);
        }

        /// <summary>
        /// Encodes and writes the text in slices of BUFFER_MAX_TEXT_LINE characters. Example: 2500
        /// characters go out as 1000, 1000 and 500. A write error skips the remaining slices and
        /// returns false.
        /// </summary>
        private bool sendMessageText(string text, Encoding enc)
        {
            bool result = true;

            if (_stream == null)
                return false;

            try
            {
                // メッセージのバイト配列を準備
                byte[] byteData;
                for (int i = 0; i < (text.Length); i += BUFFER_MAX_TEXT_LINE)
                {
                    // 送信する長さの決定
                    int subLength = BUFFER_MAX_TEXT_LINE;
                    if ((text.Length - i) < BUFFER_MAX_TEXT_LINE)
                        subLength = (text.Length - i);
                    byteData = enc.GetBytes(text.Substring(i, subLength));

                    // 送信処理
                    _stream.Write(byteData, 0, byteData.Length);
                }
            }
            catch
            {
                result = false;
            }


            return result;
        }
        #endregion


        #region [receiveResponseText ] メソッド
        /// <summary>
        /// Reads until the text ends with CRLF. A '-' as the fourth character marks a multi-line
        /// reply, and reading goes on until a CRLF followed by the same three-digit code and a
        /// space appears. Example: "250-a\r\n250 ok\r\n" stops once "\r\n250 " is present. A read
        /// error, a closed connection or a reply shorter than four characters all give an empty
        /// string, which matches no reply code.
        /// </summary>
        protected string receiveResponseText()
        {
            if (_stream == null)
                return "";

            string resultText = "";
            // Each read takes at most 512 bytes.
            byte[] byteData = new byte[BUFFER_MAX_REPLY_LINE];
            int readLength;

            Encoding enc = Encoding.ASCII;

            try
            {
                do
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                    readLength = _stream.Read(byteData, 0, byteData.Length);
                    // 接続が切断された
                    if (readLength == 0)
                        throw new IOException();
                    resultText += enc.GetString(byteData, 0, readLength);
                }
                while (resultText.EndsWith(CRLF) == false);

                // 応答の最後の行が「st code-message」の形式かチェック
                string responseCode = resultText.Substring(0, 3);
                if (resultText.Substring(3, 1) == "-")
                {
                    while (resultText.IndexOf(CRLF + responseCode + " ", 0) == -1)
                    {
                        do
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                            readLength = _stream.Read(byteData, 0, byteData.Length);
                            if (readLength == 0)
                                throw new IOException();
                            resultText += enc.GetString(byteData, 0, readLength);
                        }
                        while (resultText.EndsWith(CRLF) == false);
                    }
                }

            }
            catch
            {
                resultText = "";
            }
            return resultText;
        }
        #endregion
    }
}
