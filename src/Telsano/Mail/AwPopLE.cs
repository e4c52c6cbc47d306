/*
 * POP3 client over a plain TCP connection with blocking reads bounded by socket timeouts. Connect
 * opens the socket, reads the greeting and logs in with USER and PASS. Each later public method
 * sends one command on the shared stream and reads its reply, so they only work after Connect and
 * must be called one at a time. Single-line replies are read until a CRLF and multi-line replies
 * until the CRLF dot CRLF terminator, with the Windows Forms message queue pumped between reads.
 * Close sends QUIT and releases the socket; ForciblyClose releases it without QUIT.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Telsano.Mail
{
    public class AwPopLE
    {
        #region 定数(プライベート)定義
        private const string CRLF = "\r\n";
        #endregion


        #region 内部変数定義
        private TcpClient _tc = null;
        private Stream _stream = null;

        private string _server = "";
        private string _userId = "";
        private string _password = "";
        private int _port = 110;
        /// <summary>
        /// In milliseconds; Connect applies it to both the send and the receive timeout of the
        /// socket.
        /// </summary>
        private int _timeout = 60000;
        #endregion


        #region プロパティ定義
        public string Server
        {
            get { return _server; }
            set { _server = value; }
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
        public AwPopLE()
        {
        }
        #endregion


        #region [Connect ] メソッド
        public bool Connect()
        {
            // Stays true only if the greeting, USER and PASS replies all start with +OK; every
            // step still runs after an earlier one fails.
            bool result = true;

            // An empty server name fails before any socket is created.
            if (_server == "")
                return false;

            _tc = new TcpClient();
            _tc.ReceiveTimeout = _timeout;
            _tc.SendTimeout = _timeout;
            // Sets the socket receive buffer to 1 MiB, the same size as the chunk buffer used when
            // reading multi-line replies.
            _tc.ReceiveBufferSize = 1024 * 1024;


            try
            {
                _tc.Connect(_server, _port);
                _stream = _tc.GetStream();
            }
            catch
            {
                // When the connect fails there is no stream yet, so the QUIT inside Close is not
                // sent; the client object is still closed and cleared.
                Close();
                return false;
            }


            string Response = receiveResponseText();
            if (Response.StartsWith("+OK") == false)
                result = false;


            sendCommandText("USER " + _userId + CRLF);
            Response = receiveResponseText();
            if (Response.StartsWith("+OK") == false)
                result = false;


            sendCommandText("PASS " + _password + CRLF);
            Response = receiveResponseText();
            if (Response.StartsWith("+OK") == false)
                result = false;


            // On any failed step QUIT is sent but the socket stays open, so the caller still needs
            // Close or ForciblyClose.
            if (result == false)
                sendCommandText("QUIT" + CRLF);
            return result;
        }
        #endregion


        #region [Close ] メソッド
        public bool Close()
        {
            bool result = true;
            // QUIT is sent without reading its reply. If no client exists, _tc.Close throws, the
            // catch makes the result false, and the finally block still clears both fields.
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
            // Forces a full collection and waits for pending finalizers, which blocks the caller
            // until they finish.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return result;
        }

        /// <summary>
        /// Drops the connection without sending QUIT, swallows any error from closing, and leaves
        /// both fields null as Close does.
        /// </summary>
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


        #region [GetMessageCount ] メソッド
        public int GetMessageCount()
        {
            int result = 0;
            string rText = "";

            // STAT replies as "+OK count size", and the second space-separated field is the count.
            // Example: "+OK 3 1200\r\n" gives 3. Any other reply, including the empty string
            // returned on a read failure, gives -1.
            sendCommandText("STAT" + CRLF);
            rText = receiveResponseText();

            if (rText.StartsWith("+OK"))
                result = int.Parse(rText.Split(' ')[1]);
            else
                result = -1;

            return result;
        }
        #endregion


        #region [GetMessageList ] メソッド
        public string[] GetMessageList()
        {
            string[] data = null;
            string rText = "";

            // LIST is a multi-line reply: a status line, then one line per message, then a line
            // holding only a dot.
            sendCommandText("LIST" + CRLF);
            rText = receiveMessageTextToEnd(Encoding.ASCII);

            if (rText.StartsWith("+OK"))
            {
                // Turning each CRLF into a single CR before splitting keeps every line break from
                // producing an extra empty entry.
                string srcText = rText.Replace(CRLF, "\r");
                string[] lines = srcText.Split('\r');
                int readLineCount = 0;
                string[] readLines = new string[lines.Length];
                for (int i = 0; i < lines.Length; i++)
                {
                    // Entry 0 is the +OK status line and is skipped.
                    if (i == 0)
                    {
                    }
                    else
                    {
                        // The lone dot ends the list, so the empty piece after the final CRLF is
                        // never copied.
                        if (lines[i] == ".")
                            break;

                        readLines[readLineCount] = lines[i];
                        readLineCount++;
                    }
                }


                // The result is trimmed to the lines actually read, so an empty mailbox gives
                // null, the same as an error reply. Example: "+OK 2\r\n1 120\r\n2 200\r\n.\r\n"
                // gives {"1 120", "2 200"}.
                if (0 < readLineCount)
                {
                    data = new string[readLineCount];
                    Array.Copy(readLines, data, readLineCount);
                }
            }
            else
                data = null;

            return data;
        }
        #endregion


        #region [GetMessageUniqueIdList ] メソッド
        public string[] GetMessageUniqueIdList()
        {
            string[] data = null;
            string rText = "";

            // Parsed exactly as in GetMessageList, but each returned line pairs a message number
            // with the server's unique id for that message.
            sendCommandText("UIDL" + CRLF);
            rText = receiveMessageTextToEnd(Encoding.ASCII);

            if (rText.StartsWith("+OK"))
            {
                string srcText = rText.Replace(CRLF, "\r");
                string[] lines = srcText.Split('\r');
                int readLineCount = 0;
                string[] readLines = new string[lines.Length];
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i == 0)
                    {
                    }
                    else
                    {
                        if (lines[i] == ".")
                            break;

                        readLines[readLineCount] = lines[i];
                        readLineCount++;
                    }
                }


                if (0 < readLineCount)
                {
                    data = new string[readLineCount];
                    Array.Copy(readLines, data, readLineCount);
                }
            }
            else
                data = null;

            return data;
        }
        #endregion


        #region [ReceiveMessageHeader ] メソッド
        public string ReceiveMessageHeader(int targetNum)
        {
            // Overload that decodes the reply as ASCII.
            return ReceiveMessageHeader(targetNum, Encoding.ASCII);
        }

        public string ReceiveMessageHeader(int targetNum, Encoding enc)
        {
            string rText = "";
            string result = "";

            // TOP n 0 asks for the header of message n with zero body lines, using the same
            // message numbers that LIST returns.
            sendCommandText("TOP " + targetNum.ToString() + " 0" + CRLF);
            rText = receiveMessageTextToEnd(enc);

            if (rText.StartsWith("+OK"))
            {
                // Drops the +OK status line together with its CRLF.
                int resultPos = rText.IndexOf(CRLF);
                rText = rText.Substring(resultPos + CRLF.Length);
                // Cutting 5 characters removes the trailing CRLF dot CRLF terminator. Example:
                // "+OK\r\nSubject: x\r\n\r\n.\r\n" becomes "Subject: x\r\n".
                int cutLength = CRLF.Length + CRLF.Length + 1;
                result = rText.Substring(0, rText.Length - cutLength);
            }
            else
                result = "";

            return result;
        }
        #endregion


        #region [ReceiveMessage ] メソッド
        public string ReceiveMessage(int targetNum)
        {
            return ReceiveMessage(targetNum, Encoding.ASCII);
        }

        public string ReceiveMessage(int targetNum, Encoding enc)
        {
            string rText = "";
            string result = "";

            // RETR returns the whole message; the status line and the terminator are trimmed as in
            // ReceiveMessageHeader, leaving header, blank line and body in the form AwMessageRead
            // splits.
            sendCommandText("RETR " + targetNum.ToString() + CRLF);
            rText = receiveMessageTextToEnd(enc);

            if (rText.StartsWith("+OK"))
            {
                int resultPos = rText.IndexOf(CRLF);
                rText = rText.Substring(resultPos + CRLF.Length);
                int cutLength = CRLF.Length + CRLF.Length + 1;
                result = rText.Substring(0, rText.Length - cutLength);
            }
            else
                result = "";

            return result;
        }
        #endregion


        #region [ReceiveMessageBytes ] メソッド
        /// <summary>
        /// Byte-level form of ReceiveMessage that returns the message undecoded, leaving the choice
        /// of charset to the caller.
        /// </summary>
        public byte[] ReceiveMessageBytes(int targetNum)
        {
            byte[] result = null;
            byte[] rBytes = null;

            sendCommandText("RETR " + targetNum.ToString() + CRLF);
            rBytes = receiveMessageBytesToEnd();
            if (rBytes == null)
                return null;

            string rText = "";
            // Finds the first CR LF pair and decodes only the bytes up to and including it, as the
            // status line.
            for (int i = 0; i < rBytes.Length; i++)
            {
                if (0 < i)
                {
                    if (rBytes[i - 1] == 13 && rBytes[i] == 10)
                    {
                        rText = Encoding.ASCII.GetString(rBytes, 0, i + 1);
                        break;
                    }
                }
            }


            // If no CRLF was found, rText stays empty and null is returned. Otherwise the status
            // line is skipped and the last 5 bytes, the CRLF dot CRLF terminator, are dropped.
            // Example: 20 bytes received with a 5-byte "+OK\r\n" line give 10 bytes of message.
            if (rText.StartsWith("+OK"))
            {
                int resultPos = rText.Length;
                int resultLength = rBytes.Length - resultPos - 5;
                result = new byte[resultLength];
                Array.Copy(rBytes, resultPos, result, 0, resultLength);
            }

            return result;
        }
        #endregion


        #region [DeleteMessage ] メソッド
        public void DeleteMessage(int targetNum)
        {
            // The reply is read so that commands and replies stay in step, but it is not checked.
            // In POP3 a deletion takes effect when the session ends with QUIT.
            sendCommandText("DELE " + targetNum.ToString() + CRLF);
            receiveResponseText();
        }
        #endregion


        #region [sendCommandText ] メソッド
        /// <summary>
        /// Encodes the command as ASCII and writes it in one call; callers append the CRLF. Returns
        /// false when there is no stream or the write throws.
        /// </summary>
        private bool sendCommandText(string command)
        {
            bool result = true;

            if (_stream == null)
                return false;

            try
            {
                // メッセージのバイト配列を準備
                Encoding enc = Encoding.ASCII;
                byte[] byteData = enc.GetBytes(command);

                // 送信処理
                _stream.Write(byteData, 0, byteData.Length);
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
        /// Reads 1 KiB chunks until the accumulated text ends with CRLF, the end of a single-line
        /// reply. A closed connection (a read of 0 bytes) or a timeout gives an empty string, which
        /// fails every +OK check made by the callers.
        /// </summary>
        private string receiveResponseText()
        {
            if (_stream == null)
                return "";

            string resultText = "";
            byte[] byteData = new byte[1024];

            Encoding enc = Encoding.ASCII;

            try
            {
                do
                {
                    // Lets the Windows Forms message queue run between reads when this is called
                    // on the UI thread.
                    Application.DoEvents();

                    // データ受信
                    int readLength = _stream.Read(byteData, 0, byteData.Length);
                    // 接続が切断された
                    if (readLength == 0)
                        throw new IOException();

                    // バイト配列(受信メッセージ)から文字列に変換
                    resultText += enc.GetString(byteData, 0, readLength);
                }
                while (resultText.EndsWith(CRLF) == false);
            }
            catch
            {
                resultText = "";
            }
            return resultText;
        }
        #endregion


        #region [receiveMessageTextToEnd ] メソッド
        private string receiveMessageTextToEnd(Encoding enc)
        {
            if (_stream == null)
                return "";

            string resultText = "";

            // The whole reply is collected as bytes and decoded once at the end, so a multibyte
            // character split across two reads still decodes correctly.
            MemoryStream ms = new MemoryStream();

            byte[] byteData = new byte[1024*1024];

            // Holds the most recent bytes received, at least five when available, which is enough
            // to test for the five-byte CRLF dot CRLF terminator.
            string lastCode = "";

            try
            {
                // The exit test below stops on the CRLF dot CRLF terminator, or once the data ends
                // with CRLF if the first byte received is '-'; GetBuffer exposes the stream's
                // backing array, whose byte 0 is the first byte of the reply.
                do
                {
                    Application.DoEvents();

                    // データ受信
                    int readLength = _stream.Read(byteData, 0, byteData.Length);
                    // 接続が切断された
                    if (readLength == 0)
                        throw new IOException();
                    ms.Write(byteData, 0, readLength);

                    // A read of five or more bytes replaces lastCode with its last five; a shorter
                    // read is appended, so lastCode can grow past five characters but always ends
                    // with the newest bytes.
                    if (5 <= readLength)
                        lastCode = Encoding.ASCII.GetString(byteData, readLength - 5, 5);
                    else
                        lastCode += Encoding.ASCII.GetString(byteData, 0, readLength);
                }
                // 「-ERR」の応答は 1 行で終わる
                while (lastCode.EndsWith(CRLF + @"" + '.' + CRLF + "") == false
                    && (ms.GetBuffer()[0] != '-' || lastCode.EndsWith(CRLF) == false));


                // バイト配列(受信メッセージ)から文字列に変換
                try
                {
                    // If decoding with the chosen encoding throws, ASCII is tried instead, and an
                    // empty string results if that also fails.
                    resultText = enc.GetString(ms.ToArray());
                }
                catch
                {
                    try
                    {
                        resultText = Encoding.ASCII.GetString(ms.ToArray());
                    }
                    catch
                    {
                        resultText = "";
                    }
                }
            }
            catch
            {
                resultText = "";
            }


            // Closes the memory stream, drops the 1 MiB buffer and forces a collection after every
            // multi-line read.
            ms.Close();
            ms = null;
            byteData = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();

            return resultText;
        }

        /// <summary>
        /// Uses the same read loop and exit test as receiveMessageTextToEnd but returns the raw
        /// bytes; a read error or a closed connection gives null, which ReceiveMessageBytes passes
        /// on.
        /// </summary>
        private byte[] receiveMessageBytesToEnd()
        {
            if (_stream == null)
                return null;

            MemoryStream ms = new MemoryStream();
            byte[] byteData = new byte[1024 * 1024];
            string lastCode = "";

            try
            {
                do
                {
                    Application.DoEvents();

                    // データ受信
                    int readLength = _stream.Read(byteData, 0, byteData.Length);
                    // 接続が切断された
                    if (readLength == 0)
                        throw new IOException();
                    ms.Write(byteData, 0, readLength);
                    if (5 <= readLength)
                        lastCode = Encoding.ASCII.GetString(byteData, readLength - 5, 5);
                    else
                        lastCode += Encoding.ASCII.GetString(byteData, 0, readLength);
                }
                // 「-ERR」の応答は 1 行で終わる
                while (lastCode.EndsWith(CRLF + @"" + '.' + CRLF + "") == false
                    && (ms.GetBuffer()[0] != '-' || lastCode.EndsWith(CRLF) == false));

                byteData = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();

                return ms.ToArray();
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
