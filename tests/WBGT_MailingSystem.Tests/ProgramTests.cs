// メイン画面のジョブ: 初回起動、ini の読み込み、ロガーの検出・測定・保存・警報、屋外判定と企業向けメール、終了
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Garlenor.Utility;
using Xunit;

namespace WBGT_MailingSystem.Tests
{
    /// <summary>
    /// The tests drive MainForm against the default ini, a simulated logger process and the fake
    /// SMTP server. Dispose kills the logger, resets the ini, deletes the .dat next to it and
    /// removes this test's CSV folder.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder unique to each test instance, so CSV files from different
        /// tests never mix.
        /// </summary>
        readonly string szSaveDir = Path.Combine(Path.GetTempPath(), "wbgt-" + Guid.NewGuid().ToString("N"));
        Process logger;

        public void Dispose()
        {
            // Only the measuring tests start a logger, so this field can be null.
            if (logger != null && !logger.HasExited)
                logger.Kill();
            TestEnv.WriteDefaultIni(null);
            File.Delete(Path.ChangeExtension(TestEnv.DefaultIni, ".dat"));
            if (Directory.Exists(szSaveDir))
                Directory.Delete(szSaveDir, true);
        }

        // 終了確認に「はい」で答えて閉じる (RS-232C スレッドの終了を待って閉じる)
        static void CloseMain(MainForm form)
        {
            // The answer is set up before Close so that the exit confirmation is answered, and the
            // test then polls until the form is gone.
            Func<string> text = TestEnv.AnswerMessageBox("Yes");
            form.Close();
            Assert.True(TestEnv.Pump(() => form.IsDisposed || !form.Visible));
            Assert.Contains("終了しますか", text());
        }

        [Fact]
        public void FirstStartAsksPostCodeAndWritesDefaults()
        {
            // No ini means a first start, so the form asks for the post code. The full-width
            // digits typed here must be stored as half-width digits with a hyphen after the third
            // digit.
            TestEnv.WriteDefaultIni(null);
            TestEnv.AnswerPostCode("１２３４５６７");
            MainForm form = new MainForm();
            form.Show();
            // Show returns before the ini exists, so the test pumps messages until the file
            // appears.
            Assert.True(TestEnv.Pump(() => File.Exists(TestEnv.DefaultIni)));

            KIni ini = new KIni();
            Assert.Equal("123-4567", ini.GetValue(Parameter.SYSTEM_INFO, Parameter.POSTCODE, ""));
            Assert.Equal("1", ini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVELTYPE, ""));
            Assert.Equal("安静でも熱中症になる可能性があります", ini.GetValue(Parameter.THRESHOLD_INFO, Parameter.CONTENTS56, ""));
            Assert.Equal("False", ini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPS, ""));
            // 警報の閾値も既定値で判定する (労働衛生用のレベル1 = 18.0)
            Assert.Equal(18.0, (double)TestEnv.Field(TestEnv.Field(form, "Wbgt"), "dLevel1"));
            CloseMain(form);
        }

        [Fact]
        public void FirstStartWithShortPostCodeClosesWithoutIni()
        {
            TestEnv.WriteDefaultIni(null);
            // A three-digit post code is rejected, so the form closes and no ini is written.
            TestEnv.AnswerPostCode("123");
            MainForm form = new MainForm();
            form.Show();
            Assert.True(TestEnv.Pump(() => form.IsDisposed || !form.Visible));
            Assert.False(File.Exists(TestEnv.DefaultIni));
        }

        [Fact]
        public void LaterStartReadsIniAndDatWithDecryptedPasswords()
        {
            // The password is stored as the Base64 of encrypted UTF-16 bytes made with the
            // program's key, which is the form the program decrypts at startup.
            string szEncrypted = Convert.ToBase64String(Telsano.Utility.AwCryptogram.Encrypt(Encoding.Unicode.GetBytes("pop-pass"), Parameter.CryptogramKey));
            // These values exercise the conversions checked below: "|" in MESSAGEBODY becomes
            // CRLF, "True" becomes a bool, and with LEVELTYPE 0 the stored LEVEL3 is what
            // GetThresholdLevel(3) returns.
            TestEnv.WriteDefaultIni(new string[,] {
                { Parameter.MAIL_INFO, Parameter.SMTPSERVER, "smtp.site.example" },
                { Parameter.MAIL_INFO, Parameter.POPPASSWORD, szEncrypted },
                { Parameter.MAIL_INFO, Parameter.SMTPAUTH, "True" },
                { Parameter.USER_INFO, Parameter.TOADDRESS, "a@site.example,b@site.example" },
                { Parameter.SYSTEM_INFO, Parameter.MESSAGEBODY, "line1|line2" },
                { Parameter.SYSTEM_INFO, Parameter.AVRNUMBER, "3" },
                { Parameter.THRESHOLD_INFO, Parameter.LEVEL3, "27.5" },
                { Parameter.THRESHOLD_INFO, Parameter.LEVELTYPE, "0" } });
            // 更新確認で保存された dat (Shift_JIS): ソフトウェアが新しければ起動時に知らせる
            File.WriteAllText(Path.ChangeExtension(TestEnv.DefaultIni, ".dat"), "[Version Infomation]\r\nDatFile=1.01\r\nSoftware=1.02\r\n"
                + "UpDateMsg=新しい版があります\r\n[System Infomation]\r\nAvrNumber=4\r\n", Encoding.GetEncoding("Shift_JIS"));
            // The dat's update message appears in a message box during startup, so its answer is
            // set up before the form is created.
            Func<string> box = TestEnv.AnswerMessageBox("OK");
            MainForm form = new MainForm();
            form.Show();
            Assert.True(TestEnv.Pump(() => form.Visible));
            Assert.Contains("新しい版があります", box());
            Assert.Equal("1.01", Parameter.DatFile.szDatFile);

            Assert.Equal("smtp.site.example", Parameter.Mail.szSmtpServer);
            Assert.Equal("pop-pass", Parameter.Mail.szPopPassword);
            Assert.True(Parameter.Mail.bSmtpAuth);
            Assert.Equal("a@site.example,b@site.example", Parameter.User.szToAddress);
            Assert.Equal("line1\r\nline2", Parameter.System.szMessageBody);
            Assert.Equal("4", Parameter.System.szAvrNumber);                 // dat の値が ini より優先
            Assert.Equal("27.5", Parameter.GetThresholdLevel(3));
            Assert.Equal("10", Parameter.System.szDataSaveInterval);      // ini に無い値は既定値
            CloseMain(form);
        }

        // 測定用の ini: 毎回保存、1件平均、2回連続で警報、メールは 127.0.0.1:25
        void WriteMeasureIni(params string[] extra)
        {
            // The saves go to this test's folder, and the post code is set so that startup does
            // not ask for it.
            string[,] values = {
                { Parameter.MAIL_INFO, Parameter.SMTPSERVER, "127.0.0.1" },
                { Parameter.USER_INFO, Parameter.FROMADDRESS, "office@site.example" },
                { Parameter.USER_INFO, Parameter.TOADDRESS, "worker@site.example" },
                { Parameter.SYSTEM_INFO, Parameter.SAVEDATATOPC, "True" },
                { Parameter.SYSTEM_INFO, Parameter.DATASAVEINTERVAL, "1" },
                { Parameter.SYSTEM_INFO, Parameter.SAVEDIR, szSaveDir },
                { Parameter.SYSTEM_INFO, Parameter.POSTCODE, "100-0001" },
                { Parameter.SYSTEM_INFO, Parameter.AVRNUMBER, "1" },
                { Parameter.SYSTEM_INFO, Parameter.CONTINUOUSNUMBER_U, "2" },
                { Parameter.SYSTEM_INFO, Parameter.MAILINTERVAL, "1" },
                { Parameter.SYSTEM_INFO, Parameter.COMPANYMAILADDRESS, "alerts@vendor.example" } };
            TestEnv.WriteDefaultIni(values);
        }

        // ロガーを見つけて測定を開始する
        static MainForm StartMeasuring()
        {
            MainForm form = new MainForm();
            form.Show();
            // The 15000 ms wait allows time for the logger to be detected. The LED turning lime is
            // treated as the ready state before Start is clicked.
            Control bnStart = TestEnv.Find<Control>(form, "bnStart");
            Assert.True(TestEnv.Pump(() => bnStart.Enabled, 15000));
            RenvoMex.IndustrialCtrls.Leds.LBLed led = TestEnv.Find<RenvoMex.IndustrialCtrls.Leds.LBLed>(form, "lbStateLed");
            Assert.True(TestEnv.Pump(() => led.LedColor == System.Drawing.Color.Lime, 5000));
            TestEnv.Click(form, "bnStart");
            Assert.Equal("停止", bnStart.Text);
            return form;
        }

        string[] CsvLines()
        {
            // This returns an empty array while the folder or file does not exist yet, so it can
            // be polled.
            string szFile = Directory.Exists(szSaveDir) ? Directory.GetFiles(szSaveDir, "*.csv").FirstOrDefault() : null;
            return szFile == null ? new string[0] : File.ReadAllLines(szFile);
        }

        [Fact]
        public void LoggerRecordsAreShownSavedAndRaiseAnAlarm()
        {
            WriteMeasureIni();
            // 3件目は WBGT が 6 桁で、長さの違うフレームになる
            logger = TestEnv.StartLogger("20.0 20.0 25.0 50.0 22.0\n27.0 27.0 30.0 60.0 33.0\n1000.0 0 0 0 0\n27.5 27.5 30.5 61.0 33.5\n", 0.4);
            using (SmtpServer smtp = new SmtpServer(25))
            {
                MainForm form = StartMeasuring();
                // The test waits for the header plus the three accepted records.
                Assert.True(TestEnv.Pump(() => CsvLines().Length >= 4, 15000));
                string[] lines = CsvLines();
                Assert.Equal("日時,WBGT,気温,相対湿度,黒球温度", lines[0]);
                Assert.EndsWith(", 20.0, 25.0, 50.0, 22.0", lines[1]);
                Assert.EndsWith(", 27.0, 30.0, 60.0, 33.0", lines[2]);
                Assert.EndsWith(", 27.5, 30.5, 61.0, 33.5", lines[3]);      // 長さの違うフレームは無視
                Assert.Equal(" 27.5", TestEnv.Find<TextBox>(form, "textWbgtStr").Text);
                Assert.Equal(" 61.0", TestEnv.Find<TextBox>(form, "textRhStr").Text);

                // 20.0 (レベル1) の次に 27.0 (レベル3) が2回続いた時点で警報
                SmtpServer.Mail mail = smtp.WaitMail();
                // The alarm goes to the From address first and then to the To address.
                Assert.Equal(new[] { "office@site.example", "worker@site.example" }, mail.To);
                string szBody = MailTests.Decode(mail.Data);
                Assert.Contains("警報情報", szBody);
                // The ini sets no custom text, so the default CONTENTS34_W text is expected.
                Assert.Contains(Parameter.CONTENTS34_W, szBody);

                TestEnv.Click(form, "bnStart");
                Assert.Equal("開始", TestEnv.Find<Control>(form, "bnStart").Text);
                int nCount = CsvLines().Length;
                // The condition never holds, so this simply waits 1200 ms before checking that the
                // file has not grown.
                TestEnv.Pump(() => false, 1200);
                Assert.Equal(nCount, CsvLines().Length);                 // 停止後は保存しない
                CloseMain(form);
            }
        }

        [Fact]
        public void OutdoorLoggerEnablesVendorReport()
        {
            WriteMeasureIni();
            // The extra true argument starts the logger in outdoor mode, which this test expects
            // to trigger the company report.
            logger = TestEnv.StartLogger("24.0 25.2 28.0 55.0 30.0\n24.5 25.8 28.5 56.0 30.5\n", 0.2, true);
            using (SmtpServer smtp = new SmtpServer(25))
            {
                MainForm form = StartMeasuring();
                // Other mails may arrive as well, so the list is searched, under its lock, for a
                // mail sent to the company address.
                Assert.True(TestEnv.Pump(() => { lock (smtp.Mails) return smtp.Mails.Any(m => m.To.Contains("alerts@vendor.example")); }, 20000));
                SmtpServer.Mail mail;
                lock (smtp.Mails) mail = smtp.Mails.First(m => m.To.Contains("alerts@vendor.example"));
                Assert.Equal(new[] { "alerts@vendor.example" }, mail.To);
                string szBody = MailTests.Decode(mail.Data);
                Assert.Contains("Code=100-0001\r\n", szBody);
                // Either record may be the one reported, so each value accepts both records'
                // digits. WBGT comes from the second column (25.2 or 25.8), TA from the third, RH
                // from the fourth and TG from the fifth. The time is checked only for its shape.
                Assert.Matches(@"TIME=20\d\d/\d\d/\d\d \d\d:\d\d\r\nWBGT= 25\.[28] ℃\r\nTA= 28\.[05] ℃\r\nTG= 30\.[05] ℃\r\nRH= 5[56]\.0 %", szBody);
                CloseMain(form);
            }
        }
    }
}
