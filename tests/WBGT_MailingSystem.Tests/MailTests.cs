// メールのジョブ: 定期・警報・企業向け・テストメール、配信履歴、SMTP 認証、メッセージの作成と読み込み
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Telsano.Mail;
using Xunit;

namespace WBGT_MailingSystem.Tests
{
    /// <summary>
    /// Each test drives the mail classes against a local SmtpServer fixture and checks what it
    /// receives. The tests share the static Parameter and MailDelivery.MailRecord state, so each
    /// one resets the state it depends on before it starts.
    /// </summary>
    public class MailTests
    {
        /// <summary>
        /// One ISO-2022-JP encoding is used both to write messages and to read them back, so
        /// encoded subjects and bodies round-trip through the same charset.
        /// </summary>
        static readonly Encoding Jis = Encoding.GetEncoding("iso-2022-jp");

        // 受信したメッセージの件名と本文 (ISO-2022-JP) を読む
        public static string Decode(string data)
        {
            AwMessageRead msg = new AwMessageRead(data, Jis);
            // BodyText is turned into ASCII bytes and then decoded as ISO-2022-JP, which treats it
            // as 7-bit text that still carries the charset escapes. The subject and body are
            // joined with CRLF, which is how the theory rows write their expected text.
            return msg.Header.Subject + "\r\n" + Jis.GetString(Encoding.ASCII.GetBytes(msg.Body.BodyText));
        }

        /// <summary>
        /// Init resets everything, and then the test fills in a loopback SMTP host, a sender, two
        /// recipients and a two-line body. It also sets a post code, two company addresses and
        /// custom szContents45 text, which the MAIL_LEVEL_45 row expects to find in its body.
        /// </summary>
        static void SetParameters()
        {
            Parameter.Init();
            Parameter.Mail.szSmtpServer = "127.0.0.1";
            Parameter.User.szName = "Site Office";
            Parameter.User.szFromAddress = "office@site.example";
            Parameter.User.szToAddress = "w1@site.example,w2@site.example";
            Parameter.System.szMessageBody = "休憩してください\r\n水分補給";
            Parameter.System.szPostCode = "100-0001";
            Parameter.System.szCompanyMailAddress = "alerts@vendor.example,alerts@partner.example";
            Parameter.Threshold.szLevelType = "0";
            Parameter.Threshold.szContents45 = "ユーザ独自の警告";
        }

        /// <summary>
        /// There is one row per mail type. The interval mail goes to the sender plus the ToAddress
        /// list and carries the configured body. The level 45 alarm adds "警報情報" to the subject and
        /// uses szContents45 followed by a fixed link line. The company interval mail goes only to
        /// szCompanyMailAddress, with a key=value body built from the post code, the time and the
        /// four readings.
        /// </summary>
        [Theory]
        [InlineData(MailDelivery.MAIL_INTERVAL, "[WBGT Mailing System]", "office@site.example w1@site.example w2@site.example",
            " 現在のWBGTは 28.4℃です\r\n休憩してください\r\n水分補給")]
        [InlineData(MailDelivery.MAIL_LEVEL_45, "警報情報[WBGT Mailing System]", "office@site.example w1@site.example w2@site.example",
            " 現在のWBGTは 28.4℃です\r\nユーザ独自の警告\r\nhttp://www.vendor.example/heat_stroke/")]
        [InlineData(MailDelivery.MAIL_INTERVAL_C, "[WBGT Mailing System]", "alerts@vendor.example alerts@partner.example",
            "Code=100-0001\r\nTIME=2026/07/01 13:05\r\nWBGT= 28.4 ℃\r\nTA= 31.0 ℃\r\nTG= 35.2 ℃\r\nRH= 62.5 %")]
        public void DeliveryMailForEachType(int nType, string szSubject, string szRecipients, string szBody)
        {
            SetParameters();
            // Parameter gives only a host, so the fake server listens on the standard SMTP port
            // 25.
            using (SmtpServer smtp = new SmtpServer(25))
            {
                MailDelivery md = new MailDelivery();
                // The readings keep their leading space, for example " 28.4". The expected bodies
                // carry that space through, as in " 現在のWBGTは 28.4℃" and "WBGT= 28.4 ℃".
                md.SetWbgtInfo("2026/07/01 13:05", " 28.4", " 31.0", " 35.2", " 62.5");
                Assert.True(md.SendMailDelivery(nType));

                SmtpServer.Mail mail = smtp.WaitMail();
                Assert.Equal("<office@site.example>", mail.From);
                // mail.To holds the envelope recipients in order. The sender is expected first in
                // the user mails, but it does not appear in the company mail.
                Assert.Equal(szRecipients, string.Join(" ", mail.To));
                // Putting CRLF in front lets the check also catch a Bcc header on the very first
                // line of the data.
                Assert.DoesNotContain("\r\nBcc:", "\r\n" + mail.Data);
                // TrimEnd drops any trailing line breaks, so only the text content is compared.
                Assert.Equal(szSubject + "\r\n" + szBody, Decode(mail.Data).TrimEnd('\r', '\n'));
            }
        }

        [Fact]
        public void FailedDeliveryIsLoggedAndReported()
        {
            // No fake server is started in this test, so the send to loopback port 25 fails. The
            // test assumes nothing else is listening on that port.
            SetParameters();
            MailDelivery md = new MailDelivery();
            md.SetWbgtInfo("2026/07/01 13:06", " 29.0", " 31.0", " 35.2", " 62.5");
            Assert.False(md.SendMailDelivery(MailDelivery.MAIL_LEVEL_12));       // 127.0.0.1:25 に SMTP サーバ無し

            // MailRecord is a ring of MAX_RECORD entries, and nWritePos points at the next free
            // slot, so the newest entry sits one slot back. Adding MAX_RECORD before the modulo
            // keeps the index from going negative. For example, with 20 slots and nWritePos 0,
            // (0+20-1)%20 = 19.
            int nLast = (MailDelivery.MailRecord.nWritePos + MailDelivery.MAX_RECORD - 1) % MailDelivery.MAX_RECORD;
            // The failure line, numbered (2), is the newest entry. The start line, numbered (1)
            // and carrying the WBGT value, is in the slot just before it.
            Assert.Equal("2026/07/01 13:06 メールの配信に失敗しました (2)", MailDelivery.MailRecord.szData[nLast]);
            Assert.Equal("2026/07/01 13:06 メールの配信を開始しました [ 29.0℃](1)",
                MailDelivery.MailRecord.szData[(nLast + MailDelivery.MAX_RECORD - 1) % MailDelivery.MAX_RECORD]);
        }

        [Theory]
        [InlineData(false, "user")]
        [InlineData(true, "smtp-user")]
        public void SmtpAuthUsesThePopAccountUnlessAnSmtpUserIsSet(bool bSmtpUser, string szUser)
        {
            SetParameters();
            // Both SMTP auth and LOGIN are switched on, and the AuthenticatedBy assert confirms
            // that LOGIN was the mechanism used.
            Parameter.Mail.bSmtpAuth = Parameter.Mail.bSmtpAuthLogin = true;
            Parameter.Mail.szPopUserId = "user";
            Parameter.Mail.szSmtpUserId = "smtp-user";
            // Both passwords are the same, so the account name is the only thing that changes
            // between the rows.
            Parameter.Mail.szPopPassword = Parameter.Mail.szSmtpPassword = "secret";
            Parameter.Mail.bSmtpUser = bSmtpUser;
            // The fake server is told which user to expect. bSmtpUser false must send the POP
            // account name, and true must send the separate SMTP account name.
            using (SmtpServer smtp = new SmtpServer(25) { User = szUser })
            {
                MailDelivery md = new MailDelivery();
                md.SetWbgtInfo("2026/07/01 13:07", " 28.4", " 31.0", " 35.2", " 62.5");
                Assert.True(md.SendMailDelivery(MailDelivery.MAIL_INTERVAL));
                Assert.Equal("LOGIN", smtp.AuthenticatedBy);
            }
        }

        [Fact]
        public void TestMailWithIniFileCarriesTheLogAndTheIni()
        {
            SetParameters();
            // The default ini is reset, and then a small WBGT_MailingSystem.ini is written to the
            // working directory. That file is the attachment, and the finally block deletes it.
            TestEnv.WriteDefaultIni(null);
            File.WriteAllText("WBGT_MailingSystem.ini", "[User Infomation]\r\nName=Site Office\r\n");
            // Clearing MailRecord leaves exactly one log line, so the log text added after the
            // test body is known in advance.
            MailDelivery.MailRecord = default(MailRecordInfo);
            MailDelivery md = new MailDelivery();
            md.SetWbgtInfo("2026/07/01 13:05", " 28.4", " 31.0", " 35.2", " 62.5");
            md.RecordSendMail(MailDelivery.MAIL_INTERVAL);
            string szLog = "2026/07/01 13:05 定期メールの配信を開始しました [ 28.4℃]";
            try
            {
                using (SmtpServer smtp = new SmtpServer(25))
                {
                    SettingForm form = new SettingForm(false);
                    form.Show();
                    TestEnv.Find<TextBox>(form, "textTestEmailAddress").Text = "tester@site.example";
                    TestEnv.Find<TextBox>(form, "textTestMessageBody").Text = "テスト本文";
                    TestEnv.SysCommand(form, 500);                // 設定ファイルの添付
                    // The message box answer is set up before the click, so the confirmation shown
                    // after sending is answered and its text is captured.
                    Func<string> box = TestEnv.AnswerMessageBox("OK");
                    TestEnv.Click(form, "bnMailTest");
                    Assert.Contains("メールを送信しました", box());

                    SmtpServer.Mail mail = smtp.WaitMail();
                    Assert.Equal(new[] { "tester@site.example" }, mail.To);
                    AwMessageRead msg = new AwMessageRead(mail.Data, Jis);
                    Assert.Equal("テストメール[WBGT Mailing System]", msg.Header.Subject);
                    // The typed body is followed directly by the delivery log, and each log line
                    // ends in CRLF.
                    Assert.Contains("テスト本文" + szLog + "\r\n", Decode(mail.Data));
                    Assert.Contains("filename=\"WBGT_MailingSystem.ini\"", mail.Data);
                    // The attachment must be the Base64 of the file's exact bytes.
                    Assert.Contains(Convert.ToBase64String(File.ReadAllBytes("WBGT_MailingSystem.ini")), mail.Data);
                    form.Close();
                }
            }
            finally
            {
                File.Delete("WBGT_MailingSystem.ini");
            }
        }

        [Fact]
        public void DeliveryLogReadsOldestFirstBeforeAndAfterItWraps()
        {
            MailDelivery.MailRecord = default(MailRecordInfo);
            MailDelivery md = new MailDelivery();
            md.SetWbgtInfo("t0", " 25.0", "", "", "");
            // After two entries, GetNextRecord(true) starts from the oldest entry, false moves on
            // to the next one, and null means there are no more.
            md.RecordSendMail(MailDelivery.MAIL_INTERVAL);
            md.RecordSendMail(MailDelivery.MAIL_NOERROR);
            Assert.Equal("t0 定期メールの配信を開始しました [ 25.0℃]", MailDelivery.GetNextRecord(true));
            Assert.Equal("t0 メールの配信が終了しました", MailDelivery.GetNextRecord(false));
            Assert.Null(MailDelivery.GetNextRecord(false));

            // Twenty more entries (t3 to t22) on top of the two already written overflow the ring
            // and overwrite both t0 lines. A full read must therefore return t3 first and t22
            // last, which also shows that the ring holds 20 entries.
            for (int i = 3; i <= 22; i++)
            {
                md.SetWbgtInfo("t" + i, "", "", "", "");
                md.RecordSendMail(MailDelivery.MAIL_NONE);
            }
            string[] szRead = new string[MailDelivery.MAX_RECORD];
            szRead[0] = MailDelivery.GetNextRecord(true);
            for (int i = 1; i < MailDelivery.MAX_RECORD; i++)
                szRead[i] = MailDelivery.GetNextRecord(false);
            Assert.Equal(Enumerable.Range(3, 20).Select(i => "t" + i + " メール設定エラー"), szRead);
        }

        /// <summary>
        /// The client uses the first mechanism, in the order CRAM-MD5, LOGIN, PLAIN, that is both
        /// ticked and offered. The server's offer order does not matter: with all three ticked,
        /// "PLAIN LOGIN" gives LOGIN. When the two sides share no mechanism, Connect fails and no
        /// mechanism is recorded.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, "CRAM-MD5 LOGIN PLAIN", "CRAM-MD5")]
        [InlineData(false, true, false, "CRAM-MD5 LOGIN PLAIN", "LOGIN")]
        [InlineData(false, false, true, "CRAM-MD5 LOGIN PLAIN", "PLAIN")]
        [InlineData(true, true, true, "PLAIN LOGIN", "LOGIN")]
        [InlineData(true, false, false, "LOGIN PLAIN", null)]
        public void SmtpLogsInByTheFirstTickedMechanismTheServerOffers(bool bCramMd5, bool bLogin, bool bPlain, string szOffered, string szUsed)
        {
            using (SmtpServer server = new SmtpServer { Offered = szOffered })
            {
                AwSmtp smtp = new AwSmtp { Server = "127.0.0.1", Auth = true, AuthCramMd5 = bCramMd5, AuthLogin = bLogin, AuthPlain = bPlain, UserId = "user", Password = "secret" };
                // This server is created without a port, so the client connects to whatever Port
                // the server reports.
                smtp.Port = server.Port;
                // Connect returns true only when the login was accepted, which the theory links to
                // szUsed being non-null.
                Assert.Equal(szUsed != null, smtp.Connect());
                Assert.Equal(szUsed, server.AuthenticatedBy);
                smtp.Close();
            }
        }

        [Fact]
        public void SmtpRefusedLoginFailsTheConnect()
        {
            using (SmtpServer server = new SmtpServer())
            {
                // The server refuses this password, so Connect returns false and AuthenticatedBy
                // stays null.
                AwSmtp smtp = new AwSmtp { Server = "127.0.0.1", Auth = true, AuthPlain = true, UserId = "user", Password = "wrong" };
                smtp.Port = server.Port;
                Assert.False(smtp.Connect());
                Assert.Null(server.AuthenticatedBy);
                smtp.Close();
            }
        }

        [Fact]
        public void SmtpSendsBccAsRecipientOnly()
        {
            using (SmtpServer server = new SmtpServer())
            {
                AwMessageWrite msg = new AwMessageWrite(Jis, AwHeaderEncodingType.B, AwHeaderEncodingType.B, AwContentTransferEncodingType.SevenBit);
                msg.Header.From = "a@site.example";
                msg.Header.To = "b@site.example";
                msg.Header.Bcc = "c@site.example";
                msg.Header.Subject = "s";
                msg.Body.DisplayText = "body";
                AwSmtp smtp = new AwSmtp { Server = "127.0.0.1" };
                smtp.Port = server.Port;
                Assert.True(smtp.Connect());
                // SendMessage receives the whole composed text, including the Bcc header.
                Assert.True(smtp.SendMessage(msg.GetMessage(), Jis));
                smtp.Close();

                SmtpServer.Mail mail = server.WaitMail();
                // The Bcc address appears only as the second envelope recipient and nowhere in the
                // transmitted data.
                Assert.Equal(new[] { "b@site.example", "c@site.example" }, mail.To);
                Assert.Contains("\r\nTo: b@site.example\r\n", mail.Data);
                Assert.DoesNotContain("c@site.example", mail.Data);
                // With Auth left off, the session is expected to open with HELO.
                Assert.StartsWith("HELO ", server.Commands[0]);

                // 宛先がすべて拒否され DATA も拒否されたら、本文は送らない
                server.Refused = "b@site.example";
                msg.Header.Bcc = "";
                // Connect still succeeds, because the refusal applies to recipients. The failure
                // shows up as SendMessage returning false.
                Assert.True(smtp.Connect());
                Assert.False(smtp.SendMessage(msg.GetMessage(), Jis));
                smtp.Close();
                // The test waits until two QUITs are logged, one for each session. Commands is
                // locked because the server adds to it while the test reads it.
                Assert.True(TestEnv.Pump(() => { lock (server.Commands) return server.Commands.Count(c => c == "QUIT") == 2; }));
                Assert.DoesNotContain(server.Commands, c => c.StartsWith("Subject:") || c == "body");
            }
            // 応答の途中で切断されたら接続の失敗
            AwSmtpLE smtpLE = new AwSmtpLE { Server = "127.0.0.1", Port = TestEnv.ServeAndClose("220 test ES") };
            // ServeAndClose sends one greeting line and then drops the connection. Connect must
            // return false within the time Within allows, and the client is then force-closed.
            Assert.False(TestEnv.Within(() => smtpLE.Connect()));
            smtpLE.ForciblyClose();
        }

        [Fact]
        public void ComposedMessageReadsBackItsAddresses()
        {
            AwMessageWrite msg = new AwMessageWrite(Jis, AwHeaderEncodingType.B, AwHeaderEncodingType.B, AwContentTransferEncodingType.SevenBit);
            msg.Header.From = "\"現場事務所\" <office@site.example>";
            msg.Header.To = "w1@site.example, w2@site.example";
            msg.Header.Cc = "cc@site.example";
            msg.Header.Bcc = "bcc@site.example";
            msg.Header.Subject = "警報情報";
            msg.Body.DisplayText = "本文\r\n";

            AwMessageRead read = new AwMessageRead(msg.GetMessage(), Jis);
            // A From header with a quoted Japanese display name must read back unchanged after
            // encoding.
            Assert.Equal("\"現場事務所\" <office@site.example>", read.Header.From);
            Assert.Equal("w1@site.example, w2@site.example", read.Header.To);
            Assert.Equal("cc@site.example", read.Header.Cc);
            Assert.Equal("bcc@site.example", read.Header.Bcc);
            Assert.Equal("警報情報", read.Header.Subject);
            // Q エンコードの "_" は空白
            Assert.Equal("", AwMessageProcessing.ConvertToFoldedEncodedAddressFieldValue("", Jis, AwHeaderEncodingType.B));
            // The charset here is utf-8 even though Jis is passed. "=5F" is decoded as a literal
            // underscore, unlike a bare "_".
            Assert.Equal("測定 結果 report_", new AwMessageRead("Subject: =?utf-8?q?=E6=B8=AC=E5=AE=9A_=E7=B5=90=E6=9E=9C_report=5F?=\r\n\r\n", Jis).Header.Subject);
        }

        [Fact]
        public void ShortNonAsciiParameterIsOneRfc2231Segment()
        {
            string szParameter = AwMessageProcessing.ConvertToFoldedEncodedParameter("filename=設定.ini", Encoding.UTF8, AwHeaderEncodingType.RFC2231);
            // This is the RFC 2231 form: the charset, an empty language between the quotes, then
            // the percent-encoded UTF-8 bytes. The dot becomes %2E while "ini" stays as it is, and
            // the value is short enough that no numbered continuation segments are made.
            Assert.Equal("filename*=utf-8''%E8%A8%AD%E5%AE%9A%2Eini", szParameter);
            // GetParameterValue reverses the encoding and takes the parameter out of a full header
            // line.
            Assert.Equal("設定.ini", AwMessageProcessing.GetParameterValue("Content-Disposition: attachment; " + szParameter, "filename"));
        }

        [Fact]
        public void FieldArrayKeepsFoldedFieldsWhole()
        {
            string[] fields = AwMessageProcessing.ConvertToFieldArray("Subject: =?a?B?x?=\r\n =?a?B?y?=\r\nTo: a@x.example,\r\n\tb@x.example\r\nBcc: c@x.example");
            // Continuation lines that start with a space or a tab stay joined to their field, with
            // the CRLF kept. The last field has no trailing CRLF and is still returned.
            Assert.Equal(new[] { "Subject: =?a?B?x?=\r\n =?a?B?y?=", "To: a@x.example,\r\n\tb@x.example", "Bcc: c@x.example" }, fields);
        }
    }
}
