// 設定・情報画面のジョブ: 保存とキャンセル、配信先の追加、閾値の種類、郵便番号と配信履歴、更新の確認
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Garlenor.Utility;
using Xunit;

namespace WBGT_MailingSystem.Tests
{
    /// <summary>
    /// Each test starts from Parameter.Init and an ini that holds one empty SMTP server value, and
    /// Dispose resets the ini.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        public SettingsTests()
        {
            Parameter.Init();
            TestEnv.WriteDefaultIni(new string[,] { { Parameter.MAIL_INFO, Parameter.SMTPSERVER, "" } });
        }

        public void Dispose()
        {
            TestEnv.WriteDefaultIni(null);
        }

        static void SetText(Form form, string szName, string szText)
        {
            TestEnv.Find<TextBox>(form, szName).Text = szText;
        }

        [Fact]
        public void SaveWritesChangedSettingsAndCancelRestoresThem()
        {
            SettingForm form = new SettingForm(false);
            form.Show();
            SetText(form, "textSmtpServer", "smtp.site.example");
            SetText(form, "textPopPassword", "pop-pass");
            SetText(form, "textMailDeliveryInterval", "5");
            SetText(form, "textMessageBody", "一行目\r\n二行目");
            // OK sets UpdateMail and writes the ini. The POP password is encrypted and stored as
            // Base64, line breaks in the body are stored as "|", and keys that were not changed
            // are left out.
            TestEnv.Click(form, "bnSetOk");
            Assert.True(form.UpdateMail);
            Assert.Equal("smtp.site.example", Parameter.Mail.szSmtpServer);

            KIni ini = new KIni();
            Assert.Equal("smtp.site.example", ini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPSERVER, ""));
            byte[] encrypted = Convert.FromBase64String(ini.GetValue(Parameter.MAIL_INFO, Parameter.POPPASSWORD, ""));
            Assert.Equal("pop-pass", Encoding.Unicode.GetString(Telsano.Utility.AwCryptogram.Decrypt(encrypted, Parameter.CryptogramKey)));
            Assert.Equal("5", ini.GetValue(Parameter.SYSTEM_INFO, Parameter.MAILDELIVERYINTERVAL, ""));
            Assert.Equal("一行目|二行目", ini.GetValue(Parameter.SYSTEM_INFO, Parameter.MESSAGEBODY, ""));
            Assert.Equal("", ini.GetValue(Parameter.SYSTEM_INFO, Parameter.DATASAVEINTERVAL, ""));   // 変えていない値は書かない

            // テスト送信で使った値も、キャンセルすれば元に戻る
            form = new SettingForm(false);
            form.Show();
            SetText(form, "textSmtpServer", "other.example");
            TestEnv.Click(form, "bnMailTest");             // 宛先が空なので送信はしない
            Assert.Equal("other.example", Parameter.Mail.szSmtpServer);
            // Cancel restores the Parameter value that the test send had applied, and the ini
            // still holds the previously saved server.
            TestEnv.Click(form, "bnSetCancel");
            Assert.Equal("smtp.site.example", Parameter.Mail.szSmtpServer);
            Assert.Equal("smtp.site.example", ini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPSERVER, ""));

            // 測定中は保存とテスト送信ができない
            form = new SettingForm(true);
            Assert.False(TestEnv.Find<Button>(form, "bnSetOk").Enabled);
            Assert.False(TestEnv.Find<Button>(form, "bnMailTest").Enabled);
            form.Dispose();
        }

        [Fact]
        public void AddressListRefusesFullWidthAndSpacesAndHoldsAtMostMaxAddresses()
        {
            SettingForm form = new SettingForm(false);
            form.Show();
            ListView list = TestEnv.Find<ListView>(form, "listAddressView");
            Button bnAdd = TestEnv.Find<Button>(form, "bnAddList");

            // A full-width letter and an embedded space each raise their own warning, and neither
            // address is added.
            foreach (string szBad in new[] { "ｗ@site.example", "a b@site.example" })
            {
                SetText(form, "textToAddress", szBad);
                Func<string> box = TestEnv.AnswerMessageBox("OK");
                TestEnv.Click(form, "bnAddList");
                Assert.Contains(szBad.Contains(" ") ? "空白は使用できません" : "全角は使用できません", box());
            }
            Assert.Equal(0, list.Items.Count);

            // Filling the list to MAX_TO_ADDRESS disables the add button. OK then joins the
            // addresses with commas in the order they were added.
            for (int i = 0; i < Parameter.MAX_TO_ADDRESS; i++)
            {
                SetText(form, "textToAddress", "w" + i + "@site.example");
                TestEnv.Click(form, "bnAddList");
            }
            Assert.Equal(Parameter.MAX_TO_ADDRESS, list.Items.Count);
            Assert.False(bnAdd.Enabled);

            TestEnv.Click(form, "bnSetOk");
            Assert.Equal(string.Join(",", Enumerable.Range(0, Parameter.MAX_TO_ADDRESS).Select(i => "w" + i + "@site.example")), Parameter.User.szToAddress);
        }

        [Fact]
        public void LevelTypeShowsItsThresholdsAndSavesTheType()
        {
            // Custom szContents34 text is set before the form opens. Picking the sports type shows
            // its fixed, read-only thresholds (level 3 = 28.0) and the default CONTENTS34_S text,
            // but saving writes only LEVELTYPE 2.
            Parameter.Threshold.szContents34 = "ユーザ独自の警告";
            SettingForm form = new SettingForm(false);
            form.Show();
            TestEnv.Find<RadioButton>(form, "radioSportsLebel").Checked = true;
            Assert.Equal("28.0", TestEnv.Find<TextBox>(form, "textLevel3").Text);
            Assert.Equal(Parameter.CONTENTS34_S, TestEnv.Find<TextBox>(form, "textContents34").Text);
            Assert.True(TestEnv.Find<TextBox>(form, "textLevel3").ReadOnly);
            TestEnv.Click(form, "bnSetOk");
            Assert.True(form.UpdateThreshold);
            Assert.Equal("2", new KIni().GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVELTYPE, ""));
            // 既定の文面は表示だけで、ユーザ独自の文面を上書きしない
            Assert.Equal("ユーザ独自の警告", Parameter.Threshold.szContents34);
            Assert.Equal("", new KIni().GetValue(Parameter.THRESHOLD_INFO, Parameter.CONTENTS34, ""));
        }

        [Fact]
        public void SaveFolderTakesTheFolderPickedAndKeepsTheTextOnCancel()
        {
            Parameter.System.bSaveDataToPc = true;
            // Cancel must keep the typed "/other". OK must return the folder selected in the
            // dialog, which is expected to be szSaveDir.
            Parameter.System.szSaveDir = Path.GetTempPath().TrimEnd('/');
            SettingForm form = new SettingForm(false);
            form.Show();
            foreach (string szButton in new[] { "Cancel", "OK" })
            {
                SetText(form, "textSaveDir", "/other");
                // The handler is registered before the click, so the folder dialog is answered as
                // soon as it opens.
                TestEnv.Answer(f => f != form && f.Text == "Browse For Folder", f => TestEnv.Click(f, szButton));
                TestEnv.Click(form, "bnSaveDirRef");
                // OK なら保存済みと同じフォルダでも選んだフォルダになる
                Assert.Equal(szButton == "OK" ? Parameter.System.szSaveDir : "/other", TestEnv.Find<TextBox>(form, "textSaveDir").Text);
            }
            form.Close();
        }

        [Theory]
        [InlineData(0, "18.0", "32.0")]
        [InlineData(1, "18.0", "32.0")]
        [InlineData(2, "21.0", "    ")]
        [InlineData(3, "", "")]
        public void ThresholdLevelsFollowTheLevelType(int nType, string szLevel1, string szLevel5)
        {
            // In these rows, types 0 and 1 give 18.0 and 32.0. Type 2 gives 21.0 and a level 5
            // made of four spaces, while type 3 and level 6 give empty strings. GetThresholdLevel
            // without a type argument uses szLevelType.
            Parameter.Threshold.szLevel1_U = "18.0";
            Parameter.Threshold.szLevelType = nType.ToString();
            Assert.Equal(szLevel1, Parameter.GetThresholdLevel(1));
            Assert.Equal(szLevel5, Parameter.GetThresholdLevel(5, nType));
            Assert.Equal("", Parameter.GetThresholdLevel(6, nType));
        }

        [Fact]
        public void InformationChangesThePostCodeAndShowsTheHistoryNewestFirst()
        {
            // Three entries are logged, and the history window must list them newest first.
            MailDelivery.MailRecord = default(MailRecordInfo);
            MailDelivery md = new MailDelivery();
            foreach (string szTime in new[] { "t1", "t2", "t3" })
            {
                md.SetWbgtInfo(szTime, "", "", "", "");
                md.RecordSendMail(MailDelivery.MAIL_NONE);
            }
            Parameter.System.szPostCode = "100-0001";

            InfomationForm form = new InfomationForm("/de");
            form.Show();
            // The constructor argument appears in the title, in parentheses.
            Assert.Equal("情報 (/de)", form.Text);
            Assert.Equal("Version " + InfomationForm.SOFTWARE_VERSION, TestEnv.Find<Label>(form, "textVersion").Text);

            // Seven digits without a hyphen are stored as 987-6543 and shown on the button under
            // the place label.
            TestEnv.AnswerPostCode("9876543");
            TestEnv.Click(form, "bnPostCode");
            Assert.Equal("987-6543", new KIni().GetValue(Parameter.SYSTEM_INFO, Parameter.POSTCODE, ""));
            Assert.Equal("測定場所\n〒987-6543", TestEnv.Find<Button>(form, "bnPostCode").Text);

            string[] szShown = null;
            // The handler reads the list when the RecordForm opens and then closes it with
            // bnReturn.
            TestEnv.Answer(f => f is RecordForm, f =>
            {
                szShown = TestEnv.Find<ListView>(f, "listMailRecord").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                TestEnv.Click(f, "bnReturn");
            });
            TestEnv.SysCommand(form, 500);                  // 配信履歴の表示
            Assert.Equal(new[] { "t3 メール設定エラー", "t2 メール設定エラー", "t1 メール設定エラー" }, szShown);
            form.Close();
        }

        [Fact]
        public void SystemMenuItemRunsItsHandlerOnTheHandlersOwnObject()
        {
            using (Form form = new Form())
            {
                int nCount = 0;
                RuleWindowMenu menu = new RuleWindowMenu(form);
                menu.Add("item", 600, new EventHandler((s, e) => nCount++));
                // This message carries the item id 600 given to Add. WindowMenuProc must report it
                // as handled and run the handler exactly once.
                Message m = Message.Create(form.Handle, 0x0112, (IntPtr)600, IntPtr.Zero);
                Assert.True(menu.WindowMenuProc(ref m));
                Assert.Equal(1, nCount);
            }
        }

        // 1回だけ body を返す HTTP サーバ
        static string ServeOnce(byte[] body)
        {
            // The handler reads request lines up to the blank line that ends the headers, then
            // replies with HTTP/1.0 200, a Content-Length and the given bytes.
            int nPort = TestEnv.ServeOne(stream =>
            {
                StreamReader reader = new StreamReader(stream);
                while (reader.ReadLine() != "")
                {
                }
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            });
            // The returned URL points at the one-shot server on loopback.
            return "http://127.0.0.1:" + nPort + "/software/update/wbgt-2xx/WBGT_MailingSystem.dat";
        }

        [Theory]
        [InlineData("1.00", true)]
        [InlineData("1.01", false)]
        public void UpdateCheckSavesOnlyANewerDatFile(string szMine, bool bSaved)
        {
            byte[] dat = Encoding.GetEncoding("Shift_JIS").GetBytes("[Version Infomation]\r\nDatFile=1.01\r\nUpDateMsg=新しい版\r\n");
            File.Delete("WBGT_MailingSystem.dat");
            Parameter.DatFile.szDatFile = szMine;
            string szSaved = Maintenance.szSeverFileName1;
            try
            {
                Maintenance.szSeverFileName1 = ServeOnce(dat);
                Assert.True(new Maintenance().GetDataForSever());
                Assert.Equal(bSaved, File.Exists("WBGT_MailingSystem.dat"));
                if (bSaved)
                    Assert.Equal(dat, File.ReadAllBytes("WBGT_MailingSystem.dat"));
            }
            finally
            {
                Maintenance.szSeverFileName1 = szSaved;
                File.Delete("WBGT_MailingSystem.dat");
            }
        }
    }
}
