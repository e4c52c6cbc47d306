/*
 * Shows a tabbed settings dialog that loads its controls from the shared Parameter values and
 * writes back only the fields that changed. The constructor fills the controls, stores
 * Parameter.Mail and User in Mail_tmp and User_tmp, and sets which controls are enabled.
 * SetMailInfo is the one place that moves mail and user fields from the controls into Parameter:
 * the Save button passes an INI handle so changes are persisted, while a test send passes null and
 * updates memory only. Save and a Cancel close both restore Mail and User from the stored values.
 * UpdateMail and UpdateThreshold tell the caller whether mail or threshold settings changed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Telsano.Utility;
using Garlenor.Utility;

namespace WBGT_MailingSystem 
{
	/// <summary>
	/// 設定画面クラス
	/// </summary>
	public partial class SettingForm : Form
	{
		/// <summary>
		/// Command id of the checkable item added to the window menu; the test send reads its check
		/// state through windowMenuRuler.
		/// </summary>
		private const int IDM_DEBUG_MENUE = 500;

		private string szToAddress;		// [,] で区切られた配信先メールアドレス

		/// <summary>
		/// Adds items to this form's window menu; WndProc passes every message to it before the
		/// base handler.
		/// </summary>
		private RuleWindowMenu windowMenuRuler;

		bool bUpdateThreshold;	// 警戒情報が更新されたかどうか ... 閾値関係
		bool bUpdateMail;		// 警戒情報が更新されたかどうか ... メールサーバ関係
		/// <summary>
		/// 0 is user-defined, 1 is the occupational-health set and 2 is the sports/general set;
		/// GettextLevelType updates it from the radio buttons and Save stores it as a string.
		/// </summary>
		int nLevelType;			// WBGT値閾値の使用形態

		/// <summary>
		/// When bMeasureCondition is true, the test-send and Save buttons are disabled, so the
		/// dialog can only be cancelled.
		/// </summary>
		public SettingForm(bool bMeasureCondition)
		{
			InitializeComponent();

			// メニューバー作成
			windowMenuRuler = new RuleWindowMenu(this);
			windowMenuRuler.AddSeparator();
			// Clicking the item runs WithIniFile, which toggles its check mark.
			windowMenuRuler.Add("設定ファイルの添付", IDM_DEBUG_MENUE, new EventHandler(WithIniFile));

			// These stored values are put back into Parameter.Mail and User both at Save and when
			// the form closes with Cancel, so edits applied by a test send do not outlive a
			// cancelled dialog.
			Parameter.Mail_tmp = Parameter.Mail;
			Parameter.User_tmp = Parameter.User;

			// メールサーバ設定関係
			textSmtpServer.Text = Parameter.Mail.szSmtpServer;
			textPopUserId.Text = Parameter.Mail.szPopUserId;
			textPopPassword.Text = Parameter.Mail.szPopPassword;
			checkSmtpAuth.Checked = Parameter.Mail.bSmtpAuth;
			checkSmtpAuthCramMd5.Checked = Parameter.Mail.bSmtpAuthCramMd5;
			checkSmtpAuthLogin.Checked = Parameter.Mail.bSmtpAuthLogin;
			checkSmtpAuthPlain.Checked = Parameter.Mail.bSmtpAuthPlain;
			checkSmtpUser.Checked = Parameter.Mail.bSmtpUser;
			textSmtpUserId.Text = Parameter.Mail.szSmtpUserId;
			textSmtpPassword.Text = Parameter.Mail.szSmtpPassword;
			checkSmtps.Checked = Parameter.Mail.bSmtps;

			// ユーザ情報関係
			textUserName.Text = Parameter.User.szName;
			textFromAddress.Text = Parameter.User.szFromAddress;

			// システム関係
			textMailDeliveryInterval.Text = Parameter.System.szMailDeliveryInterval;
			textDataSaveInterval.Text = Parameter.System.szDataSaveInterval;
			checkSaveDataToPc.Checked = Parameter.System.bSaveDataToPc;
			textSaveDir.Text = Parameter.System.szSaveDir;
			textMessageBody.Text = Parameter.System.szMessageBody;

			// 閾値情報関係
			textContents01.Text = Parameter.Threshold.szContents01;
			textContents12.Text = Parameter.Threshold.szContents12;
			textContents23.Text = Parameter.Threshold.szContents23;
			textContents34.Text = Parameter.Threshold.szContents34;
			textContents45.Text = Parameter.Threshold.szContents45;
			textContents56.Text = Parameter.Threshold.szContents56;

			nLevelType = Parameter.GetLevelType();
			// Checking a radio button raises its CheckedChanged handler, which already refreshes
			// the level fields; the explicit call after it covers the case where no event fires.
			SetradioLevelType(nLevelType);
			SettextLevelValWithReadOnly(nLevelType);

			// テスト配信先メールアドレス
			radioRegistered.Checked = false;
			radioOptional.Checked = true;

			// checkSmtpAuthSetEnable two lines below applies its rules from the check boxes and
			// overrides these assignments, so the check box states decide the final enablement.
			bool bSmtpAuth = Parameter.Mail.bSmtpAuth;
			bool bSmtpUser = Parameter.Mail.bSmtpUser;
			checkSmtpAuthCramMd5.Enabled = bSmtpAuth;
			checkSmtpAuthLogin.Enabled = bSmtpAuth;
			checkSmtpAuthPlain.Enabled = bSmtpAuth;
			checkSmtpUser.Enabled = bSmtpUser;
			labelSmtpUserId.Enabled = bSmtpUser;
			textSmtpUserId.Enabled = bSmtpUser;
			labelSmtpPassword.Enabled = bSmtpUser;
			textSmtpPassword.Enabled = bSmtpUser;
			checkSaveDataToPcSetEnable();
			checkSmtpAuthSetEnable();
			textTestEmailAddressEnable();

			// 開始条件が整っていない場合、[テスト送信] ボタンと [保存] ボタンを使用不可にする
			if(bMeasureCondition)
			{
				bnMailTest.Enabled = false;
				bnSetOk.Enabled = false;
			}

			// UserInfoタブ
			listAddressView.Columns.Add("*******", 500);
			// Loads the stored comma-separated recipients into the list; the [追加] button is
			// disabled once the list reaches Parameter.MAX_TO_ADDRESS entries.
			szToAddress = Parameter.User.szToAddress;
			SetToAddressStr();
			bnAddListEnable();

			// Clears the flag so it reports only changes made while this dialog is open.
			bUpdateMail = false;
		}

		/// <summary>
		/// 閾値を更新したかどうか
		/// </summary>
		public bool UpdateThreshold { get { return bUpdateThreshold; } set { bUpdateThreshold = value; } }

		/// <summary>
		/// メール関連を更新したかどうか
		/// </summary>
		public bool UpdateMail { get { return bUpdateMail; } set { bUpdateMail = value; } }

		/// <summary>
		/// [保存] ボタンが押下された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetOkBn_Click(object sender, EventArgs e)
		{
			// A test send may already have applied the control values to Parameter.Mail and User
			// without writing the file. Putting the stored values back first lets SetMailInfo see
			// those fields as changed and write them to the INI.
			Parameter.Mail = Parameter.Mail_tmp;
			Parameter.User = Parameter.User_tmp;

			KIni Ini = new KIni();

			// Writes mail-server and user fields and sets bUpdateMail when a mail-server field
			// differs.
			SetMailInfo(Ini);

			if (Parameter.System.szMailDeliveryInterval != textMailDeliveryInterval.Text)
			{
				// An empty interval is saved as "0", which the tab labels as no scheduled
				// delivery. An empty field still differs from a stored "0", so "0" is written
				// again.
				if (textMailDeliveryInterval.Text.Length == 0)
				{
					Parameter.System.szMailDeliveryInterval = "0";
				}
				else
				{
					Parameter.System.szMailDeliveryInterval = textMailDeliveryInterval.Text;
				}

				Ini.WriteValue(Parameter.SYSTEM_INFO, Parameter.MAILDELIVERYINTERVAL, Parameter.System.szMailDeliveryInterval);
			}

			if (Parameter.System.szDataSaveInterval != textDataSaveInterval.Text)
			{
				// An empty save interval falls back to "1", the lower end of its 1–999 range.
				if (textDataSaveInterval.Text.Length == 0)
				{
					Parameter.System.szDataSaveInterval = "1";
				}
				else
				{
					Parameter.System.szDataSaveInterval = textDataSaveInterval.Text;
				}

				Ini.WriteValue(Parameter.SYSTEM_INFO, Parameter.DATASAVEINTERVAL, Parameter.System.szDataSaveInterval);
			}

			if (Parameter.System.bSaveDataToPc != checkSaveDataToPc.Checked)
			{
				Parameter.System.bSaveDataToPc = checkSaveDataToPc.Checked;

				Ini.WriteValue(Parameter.SYSTEM_INFO, Parameter.SAVEDATATOPC, Parameter.System.bSaveDataToPc.ToString());
			}

			if (Parameter.System.szSaveDir != textSaveDir.Text)
			{
				Parameter.System.szSaveDir = textSaveDir.Text;

				Ini.WriteValue(Parameter.SYSTEM_INFO, Parameter.SAVEDIR, Parameter.System.szSaveDir);
			}

			if (Parameter.System.szMessageBody != textMessageBody.Text)
			{
				Parameter.System.szMessageBody = textMessageBody.Text;

				// The message body and the six contents texts are written with WriteValueEx; the
				// other fields use WriteValue.
				Ini.WriteValueEx(Parameter.SYSTEM_INFO, Parameter.MESSAGEBODY, Parameter.System.szMessageBody);
			}

			bUpdateThreshold = false;

			// The five levels and six contents texts are saved only for the user-defined type. For
			// the fixed types those controls hold read-only preset values, and the stored user
			// values stay untouched.
			if (nLevelType == 0 )	// ユーザ独自の場合のみ
			{
				if (Parameter.Threshold.szLevel1_U != textLevel1.Text)
				{
					Parameter.Threshold.szLevel1_U = textLevel1.Text;
					Ini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL1, Parameter.Threshold.szLevel1_U);
					bUpdateThreshold = true;
				}

				if (Parameter.Threshold.szLevel2_U != textLevel2.Text)
				{
					Parameter.Threshold.szLevel2_U = textLevel2.Text;
					Ini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL2, Parameter.Threshold.szLevel2_U);
					bUpdateThreshold = true;
				}

				if (Parameter.Threshold.szLevel3_U != textLevel3.Text)
				{
					Parameter.Threshold.szLevel3_U = textLevel3.Text;
					Ini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL3, Parameter.Threshold.szLevel3_U);
					bUpdateThreshold = true;
				}

				if (Parameter.Threshold.szLevel4_U != textLevel4.Text)
				{
					Parameter.Threshold.szLevel4_U = textLevel4.Text;
					Ini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL4, Parameter.Threshold.szLevel4_U);
					bUpdateThreshold = true;
				}

				if (Parameter.Threshold.szLevel5_U != textLevel5.Text)
				{
					Parameter.Threshold.szLevel5_U = textLevel5.Text;
					Ini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL5, Parameter.Threshold.szLevel5_U);
					bUpdateThreshold = true;
				}

				// Changing only a contents text is persisted but does not set bUpdateThreshold;
				// only level values or the level type do.
				if (Parameter.Threshold.szContents01 != textContents01.Text)
				{
					Parameter.Threshold.szContents01 = textContents01.Text;

					Ini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS01, Parameter.Threshold.szContents01);
				}

				if (Parameter.Threshold.szContents12 != textContents12.Text)
				{
					Parameter.Threshold.szContents12 = textContents12.Text;

					Ini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS12, Parameter.Threshold.szContents12);
				}

				if (Parameter.Threshold.szContents23 != textContents23.Text)
				{
					Parameter.Threshold.szContents23 = textContents23.Text;

					Ini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS23, Parameter.Threshold.szContents23);
				}

				if (Parameter.Threshold.szContents34 != textContents34.Text)
				{
					Parameter.Threshold.szContents34 = textContents34.Text;

					Ini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS34, Parameter.Threshold.szContents34);
				}

				if (Parameter.Threshold.szContents45 != textContents45.Text)
				{
					Parameter.Threshold.szContents45 = textContents45.Text;

					Ini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS45, Parameter.Threshold.szContents45);
				}

				if (Parameter.Threshold.szContents56 != textContents56.Text)
				{
					Parameter.Threshold.szContents56 = textContents56.Text;

					Ini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS56, Parameter.Threshold.szContents56);
				}
			}

			string szLevelType = nLevelType.ToString();
			// Switching the type, for example from 0 to 2, writes "2" and sets bUpdateThreshold
			// even when no level text changed.
			if (Parameter.Threshold.szLevelType != szLevelType)
			{
				Parameter.Threshold.szLevelType = szLevelType;
				Ini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVELTYPE, Parameter.Threshold.szLevelType);
				bUpdateThreshold = true;
			}

			// ウィンドウを消す
			this.DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// メールに関係する情報を設定ファイルに書き込む
		/// </summary>
		/// <param name="Ini">設定ファイルハンドル</param>
		void SetMailInfo(KIni Ini)
		{
			// Rebuilds szToAddress from the list first, so the recipient comparison below uses the
			// list as it is now.
			GetToAddressStr();

			// メールサーバ関係
			if (Parameter.Mail.szSmtpServer != textSmtpServer.Text)
			{
				Parameter.Mail.szSmtpServer = textSmtpServer.Text;
				// A null Ini (test send) updates Parameter in memory only; the Save button passes
				// a real handle so each changed value is also persisted.
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPSERVER, Parameter.Mail.szSmtpServer);
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.szPopUserId != textPopUserId.Text)
			{
				Parameter.Mail.szPopUserId = textPopUserId.Text;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.POPUSERID, Parameter.Mail.szPopUserId);
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.szPopPassword != textPopPassword.Text)
			{
				Parameter.Mail.szPopPassword = textPopPassword.Text;

				if (Ini != null)
				{
					// The password is converted to UTF-16 bytes and encrypted with
					// Parameter.CryptogramKey. The result is stored as Base64, so the INI never
					// holds the plain text.
					byte[] szCryptedData = System.Text.Encoding.Unicode.GetBytes(Parameter.Mail.szPopPassword);

					byte[] szEncryptData = AwCryptogram.Encrypt(szCryptedData, Parameter.CryptogramKey);
					String resultStr = Convert.ToBase64String(szEncryptData);

					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.POPPASSWORD, resultStr);
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.bSmtpAuth != checkSmtpAuth.Checked)
			{
				Parameter.Mail.bSmtpAuth = checkSmtpAuth.Checked;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTH, Parameter.Mail.bSmtpAuth.ToString());
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.bSmtpAuthCramMd5 != checkSmtpAuthCramMd5.Checked)
			{
				Parameter.Mail.bSmtpAuthCramMd5 = checkSmtpAuthCramMd5.Checked;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHCRAMMD5, Parameter.Mail.bSmtpAuthCramMd5.ToString());
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.bSmtpAuthLogin != checkSmtpAuthLogin.Checked)
			{
				Parameter.Mail.bSmtpAuthLogin = checkSmtpAuthLogin.Checked;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHLOGIN, Parameter.Mail.bSmtpAuthLogin.ToString());
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.bSmtpAuthPlain != checkSmtpAuthPlain.Checked)
			{
				Parameter.Mail.bSmtpAuthPlain = checkSmtpAuthPlain.Checked;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHPLAIN, Parameter.Mail.bSmtpAuthPlain.ToString());
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.bSmtpUser != checkSmtpUser.Checked)
			{
				Parameter.Mail.bSmtpUser = checkSmtpUser.Checked;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPUSER, Parameter.Mail.bSmtpUser.ToString());
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.szSmtpUserId != textSmtpUserId.Text)
			{
				Parameter.Mail.szSmtpUserId = textSmtpUserId.Text;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPUSERID, Parameter.Mail.szSmtpUserId);
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.szSmtpPassword != textSmtpPassword.Text)
			{
				Parameter.Mail.szSmtpPassword = textSmtpPassword.Text;

				if (Ini != null)
				{
					byte[] szCryptedData = System.Text.Encoding.Unicode.GetBytes(Parameter.Mail.szSmtpPassword);

					byte[] szEncryptData = AwCryptogram.Encrypt(szCryptedData, Parameter.CryptogramKey);
					String resultStr = Convert.ToBase64String(szEncryptData);

					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPPASSWORD, resultStr);
				}
				bUpdateMail = true;
			}

			if (Parameter.Mail.bSmtps != checkSmtps.Checked)
			{
				Parameter.Mail.bSmtps = checkSmtps.Checked;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPS, Parameter.Mail.bSmtps.ToString());
				}
				bUpdateMail = true;
			}

			// ユーザ情報関係
			if (Parameter.User.szName != textUserName.Text)
			{
				Parameter.User.szName = textUserName.Text;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.USER_INFO, Parameter.NAME, Parameter.User.szName);
				}
			}
			if (Parameter.User.szFromAddress != textFromAddress.Text)
			{
				Parameter.User.szFromAddress = textFromAddress.Text;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.USER_INFO, Parameter.FROMADDRESS, Parameter.User.szFromAddress);
				}
			}
			if (Parameter.User.szToAddress != szToAddress)
			{
				Parameter.User.szToAddress = szToAddress;
				if (Ini != null)
				{
					Ini.WriteValue(Parameter.USER_INFO, Parameter.TOADDRESS, Parameter.User.szToAddress);
				}
			}
		}

		/// <summary>
		/// [キャンセル] ボタンが押下された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetCancelBn_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// [テスト送信] ボタンが押下された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void MailTestBn_Click(object sender, EventArgs e)
		{
			// メール配信テスト
			SetMailInfo(null);

			// In registered mode the comma-joined list goes in the second argument and the first
			// is empty; in free mode the single address goes first and the second is empty.
			MailDelivery md = new MailDelivery();
			if (radioRegistered.Checked)
			{
				// The list may have been edited since the last save, so the joined string is
				// rebuilt before sending.
				GetToAddressStr();
				md.SetTestMailInfo("", szToAddress, textTestMessageBody.Text);
			}
			else
			{
				// With no address typed, the test send stops silently without a message.
				if (textTestEmailAddress.Text == "")
				{
					return;
				}
				md.SetTestMailInfo(textTestEmailAddress.Text, "", textTestMessageBody.Text);
			}
			// Passes the check state of the window-menu item added in the constructor to the
			// delivery object.
			if (this.windowMenuRuler.IsCheckedItem(IDM_DEBUG_MENUE))
				md.SetInternalInfo(true);
			else
				md.SetInternalInfo(false);

			// The send runs on this thread; the close box and all three buttons stay disabled
			// until it returns.
			FormEnable(false);
			md.SendMailDelivery((int)EMailFlag.TEST_MAIL);
			FormEnable(true);
		}

		/// <summary>
		/// [参照] ボタンが押下された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bnSaveDirRef_Click(object sender, EventArgs e)
		{
			// SelectDir opens at the current save folder; an empty return leaves textSaveDir
			// unchanged.
			FileUtility FU = new FileUtility();
			string szDir = FU.SelectDir("フォルダを指定してください。", Parameter.System.szSaveDir);
			if (szDir != "")
			{
				textSaveDir.Text = szDir;
			}
		}

		/// <summary>
		/// 本ウィンドウのマウス＋キーボードのイベント回復処理
		/// </summary>
		/// <param name="IsEnable"></param>
		private void FormEnable(bool IsEnable)
		{
			// Enabling or disabling covers the window's close box and the test, Cancel and Save
			// buttons together, so no path can close or re-enter the form during a send.
			if (IsEnable)
			{
				ControlBox = true;
				bnMailTest.Enabled = true;
				bnSetCancel.Enabled = true;
				bnSetOk.Enabled = true;
			}
			else
			{
				ControlBox = false;
				bnMailTest.Enabled = false;
				bnSetCancel.Enabled = false;
				bnSetOk.Enabled = false;
			}
		}

		/// <summary>
		/// チェックマーク処理
		/// </summary>
		/// <param name="sernder"></param>
		/// <param name="e"></param>
		void WithIniFile(object sernder, EventArgs e)
		{
			// Toggles the check mark on the window-menu item each time it is clicked.
			if (this.windowMenuRuler.IsCheckedItem(IDM_DEBUG_MENUE))
				this.windowMenuRuler.UnCheckedItem(IDM_DEBUG_MENUE);
			else
				this.windowMenuRuler.CheckedItem(IDM_DEBUG_MENUE);
		}

		/// <summary>
		/// [PCにデータを保存する] チェックボックスが変化した
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkSaveDataToPc_CheckedChanged(object sender, EventArgs e)
		{
			checkSaveDataToPcSetEnable();
		}

		/// <summary>
		/// メッセージを全部受け取る
		/// </summary>
		/// <param name="m">メッセージ</param>
		protected override void WndProc(ref Message m)
		{
			// When WindowMenuProc reports the message as handled, the base handler is skipped for
			// it.
			if (windowMenuRuler.WindowMenuProc(ref m))
				return;
			base.WndProc(ref m);
		}

		/// <summary>
		/// [SMTP認証を使用する] チェックボックスが変化した
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkSmtpAuth_CheckedChanged(object sender, EventArgs e)
		{
			checkSmtpAuthSetEnable();
		}

		/// <summary>
		/// [SMTP認証ユーザを使用する] チェックボックスが変化した
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkSmtpUser_CheckedChanged(object sender, EventArgs e)
		{
			checkSmtpAuthSetEnable();
		}

		/// <summary>
		/// checkSaveDataToPc の状態に従い、Enableを設定する
		/// </summary>
		void checkSaveDataToPcSetEnable()
		{
			// All five save-related controls follow the one check box, so saving options cannot be
			// edited while PC saving is off.
			textDataSaveInterval.Enabled = checkSaveDataToPc.Checked;
			labelDataSaveInterval.Enabled = checkSaveDataToPc.Checked;
			textSaveDir.Enabled = checkSaveDataToPc.Checked;
			labelSaveDir.Enabled = checkSaveDataToPc.Checked;
			bnSaveDirRef.Enabled = checkSaveDataToPc.Checked;
		}

		/// <summary>
		/// checkSmtpAuth の状態に従い、Enableを設定する
		/// </summary>
		void checkSmtpAuthSetEnable()
		{
			// The three mechanism boxes and the user box follow checkSmtpAuth. The user ID and
			// password fields need both checkSmtpAuth and checkSmtpUser; for example, auth on with
			// user off leaves them disabled.
			checkSmtpAuthCramMd5.Enabled = checkSmtpAuth.Checked;
			checkSmtpAuthLogin.Enabled = checkSmtpAuth.Checked;
			checkSmtpAuthPlain.Enabled = checkSmtpAuth.Checked;
			checkSmtpUser.Enabled = checkSmtpAuth.Checked;

			if (checkSmtpAuth.Checked && checkSmtpUser.Checked)
			{
				labelSmtpUserId.Enabled = true;
				textSmtpUserId.Enabled = true;
				labelSmtpPassword.Enabled = true;
				textSmtpPassword.Enabled = true;
			}
			else
			{
				labelSmtpUserId.Enabled = false;
				textSmtpUserId.Enabled = false;
				labelSmtpPassword.Enabled = false;
				textSmtpPassword.Enabled = false;
			}
		}

		/// <summary>
		/// [追加] ボタンが押下された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bnAddList_Click(object sender, EventArgs e)
		{
			// An empty field adds nothing. Full-width characters and spaces are rejected with a
			// message. Duplicates are not checked, so the same address can be added twice.
			if (textToAddress.Text == "")
			{
				return;
			}
			if (!StringChecker.isHankaku(textToAddress.Text))
			{
				string szMsg = "メールアドレスに\n全角は使用できません";
				MessageBox.Show(szMsg, "確認", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (textToAddress.Text.Contains(" "))
			{
				string szMsg = "メールアドレスに\n空白は使用できません";
				MessageBox.Show(szMsg, "確認", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			listAddressView.Items.Add(textToAddress.Text);
			// Scrolls so the newly added last row is visible.
			listAddressView.EnsureVisible(listAddressView.Items.Count - 1);

			// Rechecks the count, disabling [追加] once the list reaches Parameter.MAX_TO_ADDRESS
			// entries.
			bnAddListEnable();

			listAddressView.Invalidate();
		}

		/// <summary>
		/// [追加] ボタンを押下可能にするかどうかを判断する
		/// </summary>
		void bnAddListEnable()
		{
			// Enabled while the count is below the maximum. For example, with a maximum of 5,
			// adding the fifth address disables the button and deleting one enables it again.
			if (listAddressView.Items.Count < Parameter.MAX_TO_ADDRESS)
			{
				bnAddList.Enabled = true;
			}
			else
			{
				bnAddList.Enabled = false;
			}
		}

		/// <summary>
		/// radioOptional の状態に従い、Enableを設定する
		/// </summary>
		void textTestEmailAddressEnable()
		{
			if (radioOptional.Checked == true)
			{
				this.textTestEmailAddress.Enabled = true;
			}
			else
			{
				this.textTestEmailAddress.Enabled = false;
			}
		}

		/// <summary>
		/// WBGT値閾値を表示する
		/// </summary>
		/// <param name="nType">表示種類 (0:ユーザ独自, 1:労働衛生用, 2:スポーツ・一般用)</param>
		void SettextLevelValWithReadOnly(int nType)
		{
			// Level texts come from Parameter.GetThresholdLevel for the chosen type; the contents
			// texts come from the stored user values or from the type's fixed strings.
			textLevel1.Text = Parameter.GetThresholdLevel(1, nType);
			textLevel2.Text = Parameter.GetThresholdLevel(2, nType);
			textLevel3.Text = Parameter.GetThresholdLevel(3, nType);
			textLevel4.Text = Parameter.GetThresholdLevel(4, nType);
			textLevel5.Text = Parameter.GetThresholdLevel(5, nType);

			// Only the user-defined type makes the level and contents boxes editable; the fixed
			// types show their presets read-only.
			if (nType == 0)		// ユーザ独自の場合
			{
				textContents01.Text = Parameter.Threshold.szContents01;
				textContents12.Text = Parameter.Threshold.szContents12;
				textContents23.Text = Parameter.Threshold.szContents23;
				textContents34.Text = Parameter.Threshold.szContents34;
				textContents45.Text = Parameter.Threshold.szContents45;
				textContents56.Text = Parameter.Threshold.szContents56;

				textLevel1.ReadOnly = false;
				textLevel2.ReadOnly = false;
				textLevel3.ReadOnly = false;
				textLevel4.ReadOnly = false;
				textLevel5.ReadOnly = false;
				textContents01.ReadOnly = false;
				textContents12.ReadOnly = false;
				textContents23.ReadOnly = false;
				textContents34.ReadOnly = false;
				textContents45.ReadOnly = false;
				textContents56.ReadOnly = false;
			}
			else
			{
				if (nType == 1)		// 労働衛生用の場合
				{
					textContents01.Text = Parameter.CONTENTS01_W;
					textContents12.Text = Parameter.CONTENTS12_W;
					textContents23.Text = Parameter.CONTENTS23_W;
					textContents34.Text = Parameter.CONTENTS34_W;
					textContents45.Text = Parameter.CONTENTS45_W;
					textContents56.Text = Parameter.CONTENTS56_W;
				}
				else				// スポーツ・一般用の場合
				{
					textContents01.Text = Parameter.CONTENTS01_S;
					textContents12.Text = Parameter.CONTENTS12_S;
					textContents23.Text = Parameter.CONTENTS23_S;
					textContents34.Text = Parameter.CONTENTS34_S;
					textContents45.Text = Parameter.CONTENTS45_S;
					textContents56.Text = Parameter.CONTENTS56_S;
				}

				textLevel1.ReadOnly = true;
				textLevel2.ReadOnly = true;
				textLevel3.ReadOnly = true;
				textLevel4.ReadOnly = true;
				textLevel5.ReadOnly = true;
				textContents01.ReadOnly = true;
				textContents12.ReadOnly = true;
				textContents23.ReadOnly = true;
				textContents34.ReadOnly = true;
				textContents45.ReadOnly = true;
				textContents56.ReadOnly = true;
			}
		}

		/// <summary>
		/// WBGT値閾値見出しの種類を設定する
		/// </summary>
		/// <param name="nType">WBGT値閾値見出しの種類</param>
		void SetradioLevelType(int nType)
		{
			// Any value other than 0 or 1 selects the sports radio button, matching the fallback
			// used in SettextLevelValWithReadOnly.
			if (nType == 0)
			{
				radioUserLebel.Checked = true;
			}
			else if (nType == 1)
			{
				radioWorkLebel.Checked = true;
			}
			else
			{
				radioSportsLebel.Checked = true;
			}
		}

		/// <summary>
		/// WBGT値閾値見出しの種類を取得する
		/// </summary>
		/// <returns>WBGT値閾値見出しの種類</returns>
		int GettextLevelType()
		{
			// Updates nLevelType as well as returning it, so the type that Save stores is the
			// radio selection at the time Save is pressed.
			if (radioWorkLebel.Checked == true)
			{
				nLevelType = 1;
			}
			else if (radioSportsLebel.Checked == true)
			{
				nLevelType = 2;
			}
			else
			{
				nLevelType = 0;
			}

			return nLevelType;
		}

		/// <summary>
		/// 削除メニューが押下された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contextMenuStrip1_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// Runs for any click on the menu; with nothing selected nothing is removed.
			int n = listAddressView.SelectedItems.Count;
			if (n != 0)
			{
				// シングルリストで、最低１つはシングルでSelectされている筈なので
				for (int i = 0; i < n; i++)
				{
					// Each removal shrinks SelectedItems, so index 0 always gives the next
					// remaining selection. With rows 2 and 5 selected, row 2 goes first, then the
					// former row 5, now at index 4.
					listAddressView.Items.RemoveAt(listAddressView.SelectedItems[0].Index);
				}

				bnAddListEnable();

				listAddressView.Invalidate();
			}
		}

		/// <summary>
		/// [,] で区切られた配信先メールアドレスを取得する
		/// </summary>
		int GetToAddressStr()
		{
			// Joins the list texts with commas, for example ["a@x","b@y"] gives "a@x,b@y"; an
			// empty list gives "". The caller reads szToAddress; the returned count is not used.
			szToAddress = "";
			if (this.listAddressView.Items.Count != 0)
			{
				szToAddress = this.listAddressView.Items[0].Text;

				for (int i = 1; i < this.listAddressView.Items.Count; i++)
				{
					szToAddress += "," + this.listAddressView.Items[i].Text;
				}
			}
			return this.listAddressView.Items.Count;
		}

		/// <summary>
		/// [,] で区切られた配信先メールアドレスを設定する
		/// </summary>
		int SetToAddressStr()
		{
			// An empty string adds no rows. A stored "a,,b" would add an empty row between a and
			// b, since Split keeps empty segments.
			if (szToAddress.Length != 0)
			{
				string[] szStr = szToAddress.Split(',');
				foreach (string str in szStr)
				{
					listAddressView.Items.Add(str);
				}
			}
			return this.listAddressView.Items.Count;
		}

		/// <summary>
		/// Both radio buttons share one handler, so textTestEmailAddress is enabled only while
		/// free-address mode is checked.
		/// </summary>
		private void radioRegistered_CheckedChanged(object sender, EventArgs e)
		{
			textTestEmailAddressEnable();
		}

		private void radioOptional_CheckedChanged(object sender, EventArgs e)
		{
			textTestEmailAddressEnable();
		}

		/// <summary>
		/// メール定期配信間隔入力フォームへの入力監視
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textMailDeliveryInterval_TextChanged(object sender, EventArgs e)
		{
			// Handles the delivery-interval field; the data-save handler below works the same way
			// but with a minimum of 1 instead of 0.
			TextBox text = (TextBox)sender;

			// 正規表現で数字が入力されているかチェックする。
			Regex reg = new Regex("[^0-9]");
			// Any non-digit, including a minus sign, is stripped, for example "1a2" becomes "12".
			// Assigning Text raises TextChanged again, and that nested call sees only digits.
			Match mc = reg.Match(text.Text);
			if (mc.Success)
			{
				// 数値ではないので数値は消去する
				text.Text = reg.Replace(text.Text, "");
			}

			// An empty field makes Int32.Parse throw; the exception is swallowed and the field
			// stays empty, which Save turns into "0". Because the minus sign is already stripped,
			// the below-zero branch is never reached.
			try
			{
				// 数値入力チェック
				int limit = Int32.Parse(text.Text);

				// 数値範囲チェック
				if (limit > 999)
				{
					text.Text = "999";
				}
				if (limit < 0)
				{
					text.Text = "0";
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// データ保存間隔入力フォームへの入力監視
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textDataSaveInterval_TextChanged(object sender, EventArgs e)
		{
			TextBox text = (TextBox)sender;

			// 正規表現で数字が入力されているかチェックする。
			Regex reg = new Regex("[^0-9]");
			Match mc = reg.Match(text.Text);
			if (mc.Success)
			{
				// 数値ではないので数値は消去する
				text.Text = reg.Replace(text.Text, "");
			}

			// Here "0" or "000" parse to 0 and are replaced by "1". An empty field throws, stays
			// empty, and Save turns it into "1".
			try
			{
				// 数値入力チェック
				int limit = Int32.Parse(text.Text);

				// 数値範囲チェック
				if (limit > 999)
				{
					text.Text = "999";
				}
				if (limit < 1)
				{
					text.Text = "1";
				}
			}
			catch (Exception)
			{
			}
		}

		private void SettingForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// DialogResult is Cancel after the Cancel button and also when a modally shown dialog
			// is closed from its close box, so both paths undo in-memory changes from a test send.
			if (this.DialogResult == DialogResult.Cancel)
			{	// Cancelして終了の場合はMailの情報を保存前の状態に戻して終了する
				Parameter.Mail = Parameter.Mail_tmp;
				Parameter.User = Parameter.User_tmp;
			}
		}

		/// <summary>
		/// Each radio button's handler re-reads the whole group through GettextLevelType, so the
		/// fields match the final selection whichever button's event fires.
		/// </summary>
		private void radioUserLebel_CheckedChanged(object sender, EventArgs e)
		{
			SettextLevelValWithReadOnly(GettextLevelType());
		}

		private void radioWorkLebel_CheckedChanged(object sender, EventArgs e)
		{
			SettextLevelValWithReadOnly(GettextLevelType());
		}

		private void radioSportsLebel_CheckedChanged(object sender, EventArgs e)
		{
			SettextLevelValWithReadOnly(GettextLevelType());
		}
	}
}
