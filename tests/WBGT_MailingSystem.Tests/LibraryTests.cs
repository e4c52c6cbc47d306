// 自社ライブラリの公開呼び出し: POP3、Base64・Quoted-Printable、暗号化、正規表現、配列、文字列、ini、ログ
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Garlenor.Utility;
using Telsano.ExEncoding;
using Telsano.Mail;
using Telsano.Utility;
using Xunit;

namespace WBGT_MailingSystem.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Header and body are split by the first blank line; Message2 has only a Subject header.
        /// </summary>
        const string Message1 = "Subject: one\r\nFrom: a@site.example\r\n\r\nfirst body\r\n";
        const string Message2 = "Subject: two\r\n\r\nsecond body\r\n";

        // POP3 サーバ (テスト用): 2通を持ち、受けたコマンドを記録する
        static int StartPop(List<string> commands)
        {
            // The handler runs for one connection; the returned value is used as the client's
            // Port.
            return TestEnv.ServeOne(stream =>
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                Action<string> send = s => { byte[] b = Encoding.ASCII.GetBytes(s + "\r\n"); stream.Write(b, 0, b.Length); };
                send("+OK POP3 ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Locked because this handler and the test touch the same list.
                    lock (commands) commands.Add(line);
                    string[] cmd = line.Split(' ');
                    string[] msgs = { Message1, Message2 };
                    switch (cmd[0])
                    {
                        // Only the expected password gets +OK, which
                        // PopRefusedLoginFailsTheConnect relies on.
                        case "PASS": send(cmd[1] == "secret" ? "+OK" : "-ERR refused"); break;
                        case "STAT": send("+OK 2 " + (Message1.Length + Message2.Length)); break;
                        // Multi-line replies end with a lone "." line, as POP3 requires.
                        case "LIST": send("+OK\r\n1 " + Message1.Length + "\r\n2 " + Message2.Length + "\r\n."); break;
                        case "UIDL": send("+OK\r\n1 uid-one\r\n2 uid-two\r\n."); break;
                        // TOP returns the header up to and including the blank line, then the
                        // terminator.
                        case "TOP": string m = msgs[int.Parse(cmd[1]) - 1]; send("+OK\r\n" + m.Substring(0, m.IndexOf("\r\n\r\n") + 4) + "."); break;
                        // Asking past the last message gets a one-line -ERR with no terminator.
                        case "RETR": send(int.Parse(cmd[1]) > msgs.Length ? "-ERR no such message" : "+OK\r\n" + msgs[int.Parse(cmd[1]) - 1] + "."); break;
                        case "QUIT": send("+OK bye"); return;
                        // USER, DELE and any other command just get +OK.
                        default: send("+OK"); break;
                    }
                }
            });
        }

        [Fact]
        public void PopCountsListsReadsAndDeletesMessages()
        {
            List<string> commands = new List<string>();
            AwPopLE pop = new AwPopLE { Server = "127.0.0.1", Port = StartPop(commands), UserId = "user", Password = "secret" };
            Assert.True(pop.Connect());
            Assert.Equal(2, pop.GetMessageCount());
            Assert.Equal(new[] { "1 " + Message1.Length, "2 " + Message2.Length }, pop.GetMessageList());
            Assert.Equal(new[] { "1 uid-one", "2 uid-two" }, pop.GetMessageUniqueIdList());
            // The header comes back without the blank separator line.
            Assert.Equal("Subject: one\r\nFrom: a@site.example\r\n", pop.ReceiveMessageHeader(1));
            // The body's final CRLF before the terminator is dropped, so two characters are
            // missing.
            Assert.Equal(Message2.Substring(0, Message2.Length - 2), pop.ReceiveMessage(2));
            // The -ERR reply yields an empty string; Within guards against waiting for a
            // terminator that never comes.
            Assert.Equal("", TestEnv.Within(() => pop.ReceiveMessage(3)));         // -ERR は1行で終わる
            pop.DeleteMessage(1);
            pop.Close();
            // The exact order shows that the header fetch is TOP with zero body lines and that
            // Close sends QUIT.
            Assert.Equal(new[] { "USER user", "PASS secret", "STAT", "LIST", "UIDL", "TOP 1 0", "RETR 2", "RETR 3", "DELE 1", "QUIT" }, commands);
        }

        [Fact]
        public void PopRefusedLoginFailsTheConnect()
        {
            AwPopLE pop = new AwPopLE { Server = "127.0.0.1", Port = StartPop(new List<string>()), UserId = "user", Password = "wrong" };
            // The refused PASS makes Connect return false.
            Assert.False(pop.Connect());
            pop.Close();
        }

        [Fact]
        public void PopFailsWhenTheServerClosesMidReply()
        {
            // The greeting is cut short and the socket closed, so Connect must fail rather than
            // hang.
            AwPopLE pop = new AwPopLE { Server = "127.0.0.1", Port = TestEnv.ServeAndClose("+OK POP3 re"), UserId = "user", Password = "secret" };
            Assert.False(TestEnv.Within(() => pop.Connect()));
            pop.ForciblyClose();

            // Four canned replies: greeting, USER, PASS, and a RETR reply cut off mid-body, which
            // yields "".
            pop = new AwPopLE { Server = "127.0.0.1", Port = TestEnv.ServeAndClose("+OK\r\n", "+OK\r\n", "+OK\r\n", "+OK\r\nSubject: one\r\n\r\nfir"), UserId = "user", Password = "secret" };
            Assert.True(pop.Connect());
            Assert.Equal("", TestEnv.Within(() => pop.ReceiveMessage(1)));
            pop.ForciblyClose();
        }

        [Fact]
        public void Base64EncodesDecodesAndFlagsBadGroups()
        {
            AwBase64 b64 = new AwBase64();
            // Must match the framework's Base64 of the same UTF-8 bytes.
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("日本語 WBGT")), b64.EncodeFromString("日本語 WBGT", Encoding.UTF8));
            bool bError;
            Assert.Equal("日本語 WBGT", b64.DecodeToSting("5pel5pys6KqeIFdCR1Q=", Encoding.UTF8, out bError));
            Assert.False(bError);
            // The group holding '*' is skipped, the other groups still decode, and bError reports
            // the skip.
            Assert.Equal(Encoding.ASCII.GetBytes("Man"), b64.DecodeToBytes("TW*uTWFu", out bError));   // 不正な組は飛ばす
            Assert.True(bError);
        }

        [Fact]
        public void QuotedPrintableEncodesDecodesAndFlagsBadEscapes()
        {
            AwQuotedPrintable qp = new AwQuotedPrintable();
            // Non-ASCII bytes and '=' are written as escapes, so the encoded text holds no raw
            // kanji.
            string szEncoded = qp.EncodeFromString("温度=28.4℃", Encoding.UTF8);
            Assert.DoesNotContain("温", szEncoded);
            bool bError;
            Assert.Equal("温度=28.4℃", qp.DecodeToSting(szEncoded, Encoding.UTF8, out bError));
            Assert.False(bError);
            // A soft line break "=\r\n" joins escapes split across lines, and the result keeps no
            // line break.
            Assert.Equal("日x", qp.DecodeToSting("=E6=97=\r\n=A5x", Encoding.UTF8, out bError));        // ソフト改行
            Assert.False(bError);
            Assert.Equal("設定ファイル\r\nメール送信\r\n", qp.DecodeToSting(qp.EncodeFromString("設定ファイル\r\nメール送信\r\n", Encoding.UTF8), Encoding.UTF8));   // 改行は CRLF に戻る
            // An invalid escape is kept as literal text and flagged.
            Assert.Equal(Encoding.ASCII.GetBytes("a=ZZ"), qp.DecodeToBytes("a=ZZ", out bError));
            Assert.True(bError);
        }

        [Fact]
        public void CryptogramRegexAndArrayHelpers()
        {
            byte[] plain = Encoding.Unicode.GetBytes("パスワード");
            // Round-trips under the program's key; an empty input encrypts to an empty array.
            byte[] encrypted = AwCryptogram.Encrypt(plain, Parameter.CryptogramKey);
            Assert.NotEqual(plain, encrypted);
            Assert.Equal(plain, AwCryptogram.Decrypt(encrypted, Parameter.CryptogramKey));
            Assert.Empty(AwCryptogram.Encrypt(new byte[0], Parameter.CryptogramKey));

            // Every metacharacter must be escaped, so the pattern matches only the literal text;
            // 1034 shows '.' no longer matches any character.
            string szPattern = "^" + AwRegex.ConvertToEscapedRegexText(@"a.b(c)*[d]{2}+e?|f$^\g") + "$";
            Assert.Matches(szPattern, @"a.b(c)*[d]{2}+e?|f$^\g");
            Assert.DoesNotMatch(szPattern, @"axb(c)*[d]{2}+e?|f$^\g");

            // Growing pads with the element default, shrinking truncates, and a null source gives
            // an all-default array.
            Assert.Equal(new[] { "a", "b", null }, AwArrayConvert.ConvertArrayLength(new[] { "a", "b" }, 3));
            Assert.Equal(new[] { "a" }, AwArrayConvert.ConvertArrayLength(new[] { "a", "b" }, 1));
            Assert.Equal(new[] { 0, 0 }, AwArrayConvert.ConvertArrayLength((int[])null, 2));
        }

        [Fact]
        public void StringCheckerAndByteCompare()
        {
            // Half-width katakana counts as half-width; one full-width letter fails the whole
            // string.
            Assert.True(StringChecker.isHankaku("abc-123ｱ"));
            Assert.False(StringChecker.isHankaku("abｃ"));
            Assert.True(StringChecker.isZenkaku("全角ＡＢ"));
            Assert.False(StringChecker.isZenkaku("全a"));

            ByteUtility bu = new ByteUtility();
            Assert.True(bu.Compare(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 3 }));
            Assert.False(bu.Compare(new byte[] { 1, 2, 3 }, new byte[] { 1, 2, 4 }));
            // Arrays of different lengths, or a null array, compare false.
            Assert.False(bu.Compare(new byte[] { 1, 2 }, new byte[] { 1, 2, 3 }));
            Assert.False(bu.Compare(new byte[] { 1 }, null));
        }

        [Fact]
        public void IniWritesReadsDefaultsAndLineBreaks()
        {
            // A unique temp folder per run, removed in finally even when an assertion fails.
            string szDir = Path.Combine(Path.GetTempPath(), "wbgt-ini-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(szDir);
            try
            {
                KIni ini = new KIni(szDir + "\\test.ini");
                // False until the first write creates the file.
                Assert.False(ini.FindIniFile());
                ini.WriteValue("Sec", "Key", "  5 ");
                ini.WriteValueEx("Sec", "Body", "一行目\r\n二行目");
                ini.WriteValue("Other", "Key", null);
                Assert.True(ini.FindIniFile());
                // Stored values are trimmed, so "  5 " reads back as "5".
                Assert.Equal("5", ini.GetValue("Sec", "Key", "x"));
                // WriteValueEx stores CRLF as '|'. Plain GetValue shows the '|', while GetValueEx
                // turns it back into CRLF.
                Assert.Equal("一行目|二行目", ini.GetValue("Sec", "Body", "x"));
                Assert.Equal("一行目\r\n二行目", ini.GetValueEx("Sec", "Body", "x"));
                // A null write stores an empty value, which is returned instead of the default.
                Assert.Equal("", ini.GetValue("Other", "Key", "x"));
                Assert.Equal("x", ini.GetValue("Sec", "Missing", "x"));
                // The default passed to GetValueEx is converted too: "a|b" becomes "a", CRLF, "b".
                Assert.Equal("a\r\nb", ini.GetValueEx("Missing", "Key", "a|b"));
                ini.WriteValue("Sec", "Key", "6");
                Assert.Equal("6", ini.GetValue("Sec", "Key", "x"));
            }
            finally
            {
                Directory.Delete(szDir, true);
            }
        }

        [Fact]
        public void MapStringMakesFullWidthAsciiHalfWidth()
        {
            // Full-width digits, letters, the hyphen and the ideographic space map to ASCII.
            Assert.Equal("123-4567 aB!", StringConvert.MapString(StringConvert.LCMAP.HALFWIDTH, "１２３－４５６７　ａＢ！"));
            // Characters with no half-width form, and already half-width ones, are left unchanged.
            Assert.Equal("〒漢字ｱ", StringConvert.MapString(StringConvert.LCMAP.HALFWIDTH, "〒漢字ｱ"));
        }

        [Fact]
        public void LogWritesATimedLine()
        {
            string szFile = Path.Combine(Path.GetTempPath(), "wbgt-log-" + Guid.NewGuid().ToString("N"));
            using (GarlenorLog log = new GarlenorLog(szFile, GarlenorLog.YearFlag.YEAR_OFF))
                log.WriteLog("測定開始");
            // The log appends ".log" to the given name.
            string szText = File.ReadAllText(szFile + ".log");
            File.Delete(szFile + ".log");
            // One line per call: date, time, " : ", then the message.
            Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d : 測定開始\r?\n$", szText);
        }
    }
}
