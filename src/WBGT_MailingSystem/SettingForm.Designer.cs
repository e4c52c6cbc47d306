namespace WBGT_MailingSystem
{
	partial class SettingForm
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingForm));
			this.checkSaveDataToPc = new System.Windows.Forms.CheckBox();
			this.checkSmtpAuthLogin = new System.Windows.Forms.CheckBox();
			this.textSmtpPassword = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textMailDeliveryInterval = new System.Windows.Forms.TextBox();
			this.textDataSaveInterval = new System.Windows.Forms.TextBox();
			this.textMessageBody = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.labelDataSaveInterval = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textSmtpServer = new System.Windows.Forms.TextBox();
			this.textPopUserId = new System.Windows.Forms.TextBox();
			this.textPopPassword = new System.Windows.Forms.TextBox();
			this.checkSmtps = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tabSetting = new System.Windows.Forms.TabControl();
			this.tabpSystem = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.bnSaveDirRef = new System.Windows.Forms.Button();
			this.textSaveDir = new System.Windows.Forms.TextBox();
			this.labelSaveDir = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.radioSportsLebel = new System.Windows.Forms.RadioButton();
			this.radioWorkLebel = new System.Windows.Forms.RadioButton();
			this.radioUserLebel = new System.Windows.Forms.RadioButton();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.textBox13 = new System.Windows.Forms.TextBox();
			this.textBox12 = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textContents56 = new System.Windows.Forms.TextBox();
			this.textContents45 = new System.Windows.Forms.TextBox();
			this.textContents34 = new System.Windows.Forms.TextBox();
			this.textContents23 = new System.Windows.Forms.TextBox();
			this.textContents12 = new System.Windows.Forms.TextBox();
			this.textContents01 = new System.Windows.Forms.TextBox();
			this.textLevel1 = new System.Windows.Forms.TextBox();
			this.textLevel2 = new System.Windows.Forms.TextBox();
			this.textLevel3 = new System.Windows.Forms.TextBox();
			this.textLevel4 = new System.Windows.Forms.TextBox();
			this.textLevel5 = new System.Windows.Forms.TextBox();
			this.tabpMailServer = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkSmtpUser = new System.Windows.Forms.CheckBox();
			this.checkSmtpAuthPlain = new System.Windows.Forms.CheckBox();
			this.checkSmtpAuthCramMd5 = new System.Windows.Forms.CheckBox();
			this.labelSmtpUserId = new System.Windows.Forms.Label();
			this.labelSmtpPassword = new System.Windows.Forms.Label();
			this.textSmtpUserId = new System.Windows.Forms.TextBox();
			this.checkSmtpAuth = new System.Windows.Forms.CheckBox();
			this.tabpUserInfo = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textUserName = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.textFromAddress = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.listAddressView = new System.Windows.Forms.ListView();
			this.contextMenuStripListView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.削除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bnAddList = new System.Windows.Forms.Button();
			this.textToAddress = new System.Windows.Forms.TextBox();
			this.tabpMailTest = new System.Windows.Forms.TabPage();
			this.radioOptional = new System.Windows.Forms.RadioButton();
			this.radioRegistered = new System.Windows.Forms.RadioButton();
			this.bnMailTest = new System.Windows.Forms.Button();
			this.textTestMessageBody = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.textTestEmailAddress = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.bnSetOk = new System.Windows.Forms.Button();
			this.bnSetCancel = new System.Windows.Forms.Button();
			this.tabSetting.SuspendLayout();
			this.tabpSystem.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabpMailServer.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabpUserInfo.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.contextMenuStripListView.SuspendLayout();
			this.tabpMailTest.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkSaveDataToPc
			// 
			this.checkSaveDataToPc.AutoSize = true;
			this.checkSaveDataToPc.Location = new System.Drawing.Point(41, 222);
			this.checkSaveDataToPc.Name = "checkSaveDataToPc";
			this.checkSaveDataToPc.Size = new System.Drawing.Size(128, 16);
			this.checkSaveDataToPc.TabIndex = 2;
			this.checkSaveDataToPc.Text = "PCにデータを保存する";
			this.checkSaveDataToPc.UseVisualStyleBackColor = true;
			this.checkSaveDataToPc.CheckedChanged += new System.EventHandler(this.checkSaveDataToPc_CheckedChanged);
			// 
			// checkSmtpAuthLogin
			// 
			this.checkSmtpAuthLogin.AutoSize = true;
			this.checkSmtpAuthLogin.Location = new System.Drawing.Point(153, 0);
			this.checkSmtpAuthLogin.Name = "checkSmtpAuthLogin";
			this.checkSmtpAuthLogin.Size = new System.Drawing.Size(57, 16);
			this.checkSmtpAuthLogin.TabIndex = 1;
			this.checkSmtpAuthLogin.Text = "LOGIN";
			this.checkSmtpAuthLogin.UseVisualStyleBackColor = true;
			// 
			// textSmtpPassword
			// 
			this.textSmtpPassword.Location = new System.Drawing.Point(107, 87);
			this.textSmtpPassword.Name = "textSmtpPassword";
			this.textSmtpPassword.PasswordChar = '*';
			this.textSmtpPassword.Size = new System.Drawing.Size(205, 19);
			this.textSmtpPassword.TabIndex = 5;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(275, 26);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(17, 12);
			this.label6.TabIndex = 9;
			this.label6.Text = "分";
			// 
			// textMailDeliveryInterval
			// 
			this.textMailDeliveryInterval.Location = new System.Drawing.Point(203, 22);
			this.textMailDeliveryInterval.MaxLength = 3;
			this.textMailDeliveryInterval.Name = "textMailDeliveryInterval";
			this.textMailDeliveryInterval.Size = new System.Drawing.Size(66, 19);
			this.textMailDeliveryInterval.TabIndex = 0;
			this.textMailDeliveryInterval.TextChanged += new System.EventHandler(this.textMailDeliveryInterval_TextChanged);
			// 
			// textDataSaveInterval
			// 
			this.textDataSaveInterval.Location = new System.Drawing.Point(203, 250);
			this.textDataSaveInterval.MaxLength = 3;
			this.textDataSaveInterval.Name = "textDataSaveInterval";
			this.textDataSaveInterval.Size = new System.Drawing.Size(67, 19);
			this.textDataSaveInterval.TabIndex = 1;
			this.textDataSaveInterval.TextChanged += new System.EventHandler(this.textDataSaveInterval_TextChanged);
			// 
			// textMessageBody
			// 
			this.textMessageBody.Location = new System.Drawing.Point(59, 76);
			this.textMessageBody.Multiline = true;
			this.textMessageBody.Name = "textMessageBody";
			this.textMessageBody.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textMessageBody.Size = new System.Drawing.Size(304, 91);
			this.textMessageBody.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(37, 60);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(63, 12);
			this.label3.TabIndex = 2;
			this.label3.Text = "メール本文：";
			// 
			// labelDataSaveInterval
			// 
			this.labelDataSaveInterval.AutoSize = true;
			this.labelDataSaveInterval.Location = new System.Drawing.Point(63, 253);
			this.labelDataSaveInterval.Name = "labelDataSaveInterval";
			this.labelDataSaveInterval.Size = new System.Drawing.Size(107, 12);
			this.labelDataSaveInterval.TabIndex = 1;
			this.labelDataSaveInterval.Text = "保存間隔 (1～999)：";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(37, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(159, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "メール定期配信間隔 (0～999)：";
			// 
			// textSmtpServer
			// 
			this.textSmtpServer.Location = new System.Drawing.Point(116, 25);
			this.textSmtpServer.Name = "textSmtpServer";
			this.textSmtpServer.Size = new System.Drawing.Size(224, 19);
			this.textSmtpServer.TabIndex = 0;
			// 
			// textPopUserId
			// 
			this.textPopUserId.Location = new System.Drawing.Point(116, 50);
			this.textPopUserId.Name = "textPopUserId";
			this.textPopUserId.Size = new System.Drawing.Size(224, 19);
			this.textPopUserId.TabIndex = 1;
			// 
			// textPopPassword
			// 
			this.textPopPassword.Location = new System.Drawing.Point(116, 75);
			this.textPopPassword.Name = "textPopPassword";
			this.textPopPassword.PasswordChar = '*';
			this.textPopPassword.Size = new System.Drawing.Size(224, 19);
			this.textPopPassword.TabIndex = 2;
			// 
			// checkSmtps
			// 
			this.checkSmtps.AutoSize = true;
			this.checkSmtps.Location = new System.Drawing.Point(33, 307);
			this.checkSmtps.Name = "checkSmtps";
			this.checkSmtps.Size = new System.Drawing.Size(235, 16);
			this.checkSmtps.TabIndex = 5;
			this.checkSmtps.Text = "SMTPS (SMTP over SSL/TLS) を使用する";
			this.checkSmtps.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(31, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(58, 12);
			this.label9.TabIndex = 2;
			this.label9.Text = "パスワード：";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(31, 54);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(52, 12);
			this.label8.TabIndex = 1;
			this.label8.Text = "ユーザID：";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(31, 27);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(71, 12);
			this.label7.TabIndex = 0;
			this.label7.Text = "SMTPサーバ：";
			// 
			// tabSetting
			// 
			this.tabSetting.Controls.Add(this.tabpSystem);
			this.tabSetting.Controls.Add(this.tabPage4);
			this.tabSetting.Controls.Add(this.tabpMailServer);
			this.tabSetting.Controls.Add(this.tabpUserInfo);
			this.tabSetting.Controls.Add(this.tabpMailTest);
			this.tabSetting.Location = new System.Drawing.Point(12, 16);
			this.tabSetting.Name = "tabSetting";
			this.tabSetting.SelectedIndex = 0;
			this.tabSetting.Size = new System.Drawing.Size(405, 378);
			this.tabSetting.TabIndex = 5;
			// 
			// tabpSystem
			// 
			this.tabpSystem.Controls.Add(this.label2);
			this.tabpSystem.Controls.Add(this.bnSaveDirRef);
			this.tabpSystem.Controls.Add(this.textSaveDir);
			this.tabpSystem.Controls.Add(this.labelSaveDir);
			this.tabpSystem.Controls.Add(this.label11);
			this.tabpSystem.Controls.Add(this.textMessageBody);
			this.tabpSystem.Controls.Add(this.label1);
			this.tabpSystem.Controls.Add(this.label6);
			this.tabpSystem.Controls.Add(this.labelDataSaveInterval);
			this.tabpSystem.Controls.Add(this.textMailDeliveryInterval);
			this.tabpSystem.Controls.Add(this.label3);
			this.tabpSystem.Controls.Add(this.checkSaveDataToPc);
			this.tabpSystem.Controls.Add(this.textDataSaveInterval);
			this.tabpSystem.Location = new System.Drawing.Point(4, 21);
			this.tabpSystem.Name = "tabpSystem";
			this.tabpSystem.Padding = new System.Windows.Forms.Padding(3);
			this.tabpSystem.Size = new System.Drawing.Size(397, 353);
			this.tabpSystem.TabIndex = 0;
			this.tabpSystem.Text = "システム";
			this.tabpSystem.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(38, 41);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(106, 12);
			this.label2.TabIndex = 16;
			this.label2.Text = "(0は定期配信しない)";
			// 
			// bnSaveDirRef
			// 
			this.bnSaveDirRef.Location = new System.Drawing.Point(314, 292);
			this.bnSaveDirRef.Name = "bnSaveDirRef";
			this.bnSaveDirRef.Size = new System.Drawing.Size(49, 19);
			this.bnSaveDirRef.TabIndex = 15;
			this.bnSaveDirRef.Text = "参照";
			this.bnSaveDirRef.UseVisualStyleBackColor = true;
			this.bnSaveDirRef.Click += new System.EventHandler(this.bnSaveDirRef_Click);
			// 
			// textSaveDir
			// 
			this.textSaveDir.Location = new System.Drawing.Point(63, 292);
			this.textSaveDir.Name = "textSaveDir";
			this.textSaveDir.Size = new System.Drawing.Size(249, 19);
			this.textSaveDir.TabIndex = 3;
			// 
			// labelSaveDir
			// 
			this.labelSaveDir.AutoSize = true;
			this.labelSaveDir.Location = new System.Drawing.Point(61, 277);
			this.labelSaveDir.Name = "labelSaveDir";
			this.labelSaveDir.Size = new System.Drawing.Size(70, 12);
			this.labelSaveDir.TabIndex = 13;
			this.labelSaveDir.Text = "保存フォルダ：";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(275, 254);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(17, 12);
			this.label11.TabIndex = 12;
			this.label11.Text = "分";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.radioSportsLebel);
			this.tabPage4.Controls.Add(this.radioWorkLebel);
			this.tabPage4.Controls.Add(this.radioUserLebel);
			this.tabPage4.Controls.Add(this.label20);
			this.tabPage4.Controls.Add(this.label19);
			this.tabPage4.Controls.Add(this.textBox13);
			this.tabPage4.Controls.Add(this.textBox12);
			this.tabPage4.Controls.Add(this.label18);
			this.tabPage4.Controls.Add(this.label17);
			this.tabPage4.Controls.Add(this.label16);
			this.tabPage4.Controls.Add(this.label15);
			this.tabPage4.Controls.Add(this.label4);
			this.tabPage4.Controls.Add(this.textContents56);
			this.tabPage4.Controls.Add(this.textContents45);
			this.tabPage4.Controls.Add(this.textContents34);
			this.tabPage4.Controls.Add(this.textContents23);
			this.tabPage4.Controls.Add(this.textContents12);
			this.tabPage4.Controls.Add(this.textContents01);
			this.tabPage4.Controls.Add(this.textLevel1);
			this.tabPage4.Controls.Add(this.textLevel2);
			this.tabPage4.Controls.Add(this.textLevel3);
			this.tabPage4.Controls.Add(this.textLevel4);
			this.tabPage4.Controls.Add(this.textLevel5);
			this.tabPage4.Location = new System.Drawing.Point(4, 21);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(397, 353);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "閾値";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// radioSportsLebel
			// 
			this.radioSportsLebel.AutoSize = true;
			this.radioSportsLebel.Location = new System.Drawing.Point(42, 331);
			this.radioSportsLebel.Name = "radioSportsLebel";
			this.radioSportsLebel.Size = new System.Drawing.Size(211, 16);
			this.radioSportsLebel.TabIndex = 22;
			this.radioSportsLebel.TabStop = true;
			this.radioSportsLebel.Text = "スポーツ・一般用（日本体育協会指標）";
			this.radioSportsLebel.UseVisualStyleBackColor = true;
			this.radioSportsLebel.CheckedChanged += new System.EventHandler(this.radioSportsLebel_CheckedChanged);
			// 
			// radioWorkLebel
			// 
			this.radioWorkLebel.AutoSize = true;
			this.radioWorkLebel.Location = new System.Drawing.Point(42, 313);
			this.radioWorkLebel.Name = "radioWorkLebel";
			this.radioWorkLebel.Size = new System.Drawing.Size(179, 16);
			this.radioWorkLebel.TabIndex = 21;
			this.radioWorkLebel.TabStop = true;
			this.radioWorkLebel.Text = "労働衛生用（厚生労働省指標）";
			this.radioWorkLebel.UseVisualStyleBackColor = true;
			this.radioWorkLebel.CheckedChanged += new System.EventHandler(this.radioWorkLebel_CheckedChanged);
			// 
			// radioUserLebel
			// 
			this.radioUserLebel.AutoSize = true;
			this.radioUserLebel.Location = new System.Drawing.Point(42, 295);
			this.radioUserLebel.Name = "radioUserLebel";
			this.radioUserLebel.Size = new System.Drawing.Size(77, 16);
			this.radioUserLebel.TabIndex = 20;
			this.radioUserLebel.TabStop = true;
			this.radioUserLebel.Text = "ユーザ設定";
			this.radioUserLebel.UseVisualStyleBackColor = true;
			this.radioUserLebel.CheckedChanged += new System.EventHandler(this.radioUserLebel_CheckedChanged);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(47, 9);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(49, 12);
			this.label20.TabIndex = 19;
			this.label20.Text = "WBGT値";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(223, 9);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(53, 12);
			this.label19.TabIndex = 18;
			this.label19.Text = "配信内容";
			// 
			// textBox13
			// 
			this.textBox13.Location = new System.Drawing.Point(41, 25);
			this.textBox13.Name = "textBox13";
			this.textBox13.ReadOnly = true;
			this.textBox13.Size = new System.Drawing.Size(59, 19);
			this.textBox13.TabIndex = 17;
			this.textBox13.Text = "50 ℃";
			this.textBox13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textBox12
			// 
			this.textBox12.Location = new System.Drawing.Point(41, 256);
			this.textBox12.Name = "textBox12";
			this.textBox12.ReadOnly = true;
			this.textBox12.Size = new System.Drawing.Size(59, 19);
			this.textBox12.TabIndex = 16;
			this.textBox12.Text = "0 ℃";
			this.textBox12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(104, 229);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(17, 12);
			this.label18.TabIndex = 15;
			this.label18.Text = "℃";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(104, 187);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(17, 12);
			this.label17.TabIndex = 14;
			this.label17.Text = "℃";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(104, 145);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(17, 12);
			this.label16.TabIndex = 13;
			this.label16.Text = "℃";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(104, 103);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(17, 12);
			this.label15.TabIndex = 12;
			this.label15.Text = "℃";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(104, 61);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(17, 12);
			this.label4.TabIndex = 11;
			this.label4.Text = "℃";
			// 
			// textContents56
			// 
			this.textContents56.Location = new System.Drawing.Point(129, 25);
			this.textContents56.Multiline = true;
			this.textContents56.Name = "textContents56";
			this.textContents56.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textContents56.Size = new System.Drawing.Size(239, 36);
			this.textContents56.TabIndex = 10;
			// 
			// textContents45
			// 
			this.textContents45.Location = new System.Drawing.Point(129, 68);
			this.textContents45.Multiline = true;
			this.textContents45.Name = "textContents45";
			this.textContents45.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textContents45.Size = new System.Drawing.Size(239, 36);
			this.textContents45.TabIndex = 9;
			// 
			// textContents34
			// 
			this.textContents34.Location = new System.Drawing.Point(129, 111);
			this.textContents34.Multiline = true;
			this.textContents34.Name = "textContents34";
			this.textContents34.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textContents34.Size = new System.Drawing.Size(239, 36);
			this.textContents34.TabIndex = 8;
			// 
			// textContents23
			// 
			this.textContents23.Location = new System.Drawing.Point(129, 154);
			this.textContents23.Multiline = true;
			this.textContents23.Name = "textContents23";
			this.textContents23.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textContents23.Size = new System.Drawing.Size(239, 36);
			this.textContents23.TabIndex = 7;
			// 
			// textContents12
			// 
			this.textContents12.Location = new System.Drawing.Point(129, 197);
			this.textContents12.Multiline = true;
			this.textContents12.Name = "textContents12";
			this.textContents12.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textContents12.Size = new System.Drawing.Size(239, 36);
			this.textContents12.TabIndex = 6;
			// 
			// textContents01
			// 
			this.textContents01.Location = new System.Drawing.Point(129, 240);
			this.textContents01.Multiline = true;
			this.textContents01.Name = "textContents01";
			this.textContents01.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textContents01.Size = new System.Drawing.Size(239, 36);
			this.textContents01.TabIndex = 5;
			// 
			// textLevel1
			// 
			this.textLevel1.Location = new System.Drawing.Point(41, 224);
			this.textLevel1.Name = "textLevel1";
			this.textLevel1.Size = new System.Drawing.Size(59, 19);
			this.textLevel1.TabIndex = 4;
			this.textLevel1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textLevel2
			// 
			this.textLevel2.Location = new System.Drawing.Point(41, 182);
			this.textLevel2.Name = "textLevel2";
			this.textLevel2.Size = new System.Drawing.Size(59, 19);
			this.textLevel2.TabIndex = 3;
			this.textLevel2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textLevel3
			// 
			this.textLevel3.Location = new System.Drawing.Point(41, 140);
			this.textLevel3.Name = "textLevel3";
			this.textLevel3.Size = new System.Drawing.Size(59, 19);
			this.textLevel3.TabIndex = 2;
			this.textLevel3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textLevel4
			// 
			this.textLevel4.Location = new System.Drawing.Point(41, 98);
			this.textLevel4.Name = "textLevel4";
			this.textLevel4.Size = new System.Drawing.Size(59, 19);
			this.textLevel4.TabIndex = 1;
			this.textLevel4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textLevel5
			// 
			this.textLevel5.Location = new System.Drawing.Point(41, 56);
			this.textLevel5.Name = "textLevel5";
			this.textLevel5.Size = new System.Drawing.Size(59, 19);
			this.textLevel5.TabIndex = 0;
			this.textLevel5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tabpMailServer
			// 
			this.tabpMailServer.Controls.Add(this.panel1);
			this.tabpMailServer.Controls.Add(this.checkSmtpAuth);
			this.tabpMailServer.Controls.Add(this.textSmtpServer);
			this.tabpMailServer.Controls.Add(this.label7);
			this.tabpMailServer.Controls.Add(this.textPopUserId);
			this.tabpMailServer.Controls.Add(this.label8);
			this.tabpMailServer.Controls.Add(this.textPopPassword);
			this.tabpMailServer.Controls.Add(this.label9);
			this.tabpMailServer.Controls.Add(this.checkSmtps);
			this.tabpMailServer.Location = new System.Drawing.Point(4, 21);
			this.tabpMailServer.Name = "tabpMailServer";
			this.tabpMailServer.Padding = new System.Windows.Forms.Padding(3);
			this.tabpMailServer.Size = new System.Drawing.Size(397, 353);
			this.tabpMailServer.TabIndex = 1;
			this.tabpMailServer.Text = "メールサーバ";
			this.tabpMailServer.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.checkSmtpUser);
			this.panel1.Controls.Add(this.checkSmtpAuthPlain);
			this.panel1.Controls.Add(this.checkSmtpAuthLogin);
			this.panel1.Controls.Add(this.textSmtpPassword);
			this.panel1.Controls.Add(this.checkSmtpAuthCramMd5);
			this.panel1.Controls.Add(this.labelSmtpUserId);
			this.panel1.Controls.Add(this.labelSmtpPassword);
			this.panel1.Controls.Add(this.textSmtpUserId);
			this.panel1.Location = new System.Drawing.Point(28, 162);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(352, 112);
			this.panel1.TabIndex = 14;
			// 
			// checkSmtpUser
			// 
			this.checkSmtpUser.AutoSize = true;
			this.checkSmtpUser.Location = new System.Drawing.Point(42, 31);
			this.checkSmtpUser.Name = "checkSmtpUser";
			this.checkSmtpUser.Size = new System.Drawing.Size(199, 16);
			this.checkSmtpUser.TabIndex = 3;
			this.checkSmtpUser.Text = "SMTP認証のためのユーザを使用する";
			this.checkSmtpUser.UseVisualStyleBackColor = true;
			this.checkSmtpUser.CheckedChanged += new System.EventHandler(this.checkSmtpUser_CheckedChanged);
			// 
			// checkSmtpAuthPlain
			// 
			this.checkSmtpAuthPlain.AutoSize = true;
			this.checkSmtpAuthPlain.Location = new System.Drawing.Point(253, 0);
			this.checkSmtpAuthPlain.Name = "checkSmtpAuthPlain";
			this.checkSmtpAuthPlain.Size = new System.Drawing.Size(56, 16);
			this.checkSmtpAuthPlain.TabIndex = 2;
			this.checkSmtpAuthPlain.Text = "PLAIN";
			this.checkSmtpAuthPlain.UseVisualStyleBackColor = true;
			// 
			// checkSmtpAuthCramMd5
			// 
			this.checkSmtpAuthCramMd5.AutoSize = true;
			this.checkSmtpAuthCramMd5.Location = new System.Drawing.Point(42, 0);
			this.checkSmtpAuthCramMd5.Name = "checkSmtpAuthCramMd5";
			this.checkSmtpAuthCramMd5.Size = new System.Drawing.Size(86, 16);
			this.checkSmtpAuthCramMd5.TabIndex = 0;
			this.checkSmtpAuthCramMd5.Text = "CRAM-MD5";
			this.checkSmtpAuthCramMd5.UseVisualStyleBackColor = true;
			// 
			// labelSmtpUserId
			// 
			this.labelSmtpUserId.AutoSize = true;
			this.labelSmtpUserId.Location = new System.Drawing.Point(40, 61);
			this.labelSmtpUserId.Name = "labelSmtpUserId";
			this.labelSmtpUserId.Size = new System.Drawing.Size(52, 12);
			this.labelSmtpUserId.TabIndex = 12;
			this.labelSmtpUserId.Text = "ユーザID：";
			// 
			// labelSmtpPassword
			// 
			this.labelSmtpPassword.AutoSize = true;
			this.labelSmtpPassword.Location = new System.Drawing.Point(40, 91);
			this.labelSmtpPassword.Name = "labelSmtpPassword";
			this.labelSmtpPassword.Size = new System.Drawing.Size(58, 12);
			this.labelSmtpPassword.TabIndex = 12;
			this.labelSmtpPassword.Text = "パスワード：";
			// 
			// textSmtpUserId
			// 
			this.textSmtpUserId.Location = new System.Drawing.Point(106, 57);
			this.textSmtpUserId.Name = "textSmtpUserId";
			this.textSmtpUserId.Size = new System.Drawing.Size(206, 19);
			this.textSmtpUserId.TabIndex = 4;
			// 
			// checkSmtpAuth
			// 
			this.checkSmtpAuth.AutoSize = true;
			this.checkSmtpAuth.Location = new System.Drawing.Point(35, 133);
			this.checkSmtpAuth.Name = "checkSmtpAuth";
			this.checkSmtpAuth.Size = new System.Drawing.Size(130, 16);
			this.checkSmtpAuth.TabIndex = 4;
			this.checkSmtpAuth.Text = "SMTP認証を使用する";
			this.checkSmtpAuth.UseVisualStyleBackColor = true;
			this.checkSmtpAuth.CheckedChanged += new System.EventHandler(this.checkSmtpAuth_CheckedChanged);
			// 
			// tabpUserInfo
			// 
			this.tabpUserInfo.Controls.Add(this.groupBox1);
			this.tabpUserInfo.Controls.Add(this.label14);
			this.tabpUserInfo.Controls.Add(this.listAddressView);
			this.tabpUserInfo.Controls.Add(this.bnAddList);
			this.tabpUserInfo.Controls.Add(this.textToAddress);
			this.tabpUserInfo.Location = new System.Drawing.Point(4, 21);
			this.tabpUserInfo.Name = "tabpUserInfo";
			this.tabpUserInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tabpUserInfo.Size = new System.Drawing.Size(397, 353);
			this.tabpUserInfo.TabIndex = 4;
			this.tabpUserInfo.Text = "ユーザ情報";
			this.tabpUserInfo.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textUserName);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.textFromAddress);
			this.groupBox1.Location = new System.Drawing.Point(36, 20);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(324, 93);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " 差出人 ";
			// 
			// textUserName
			// 
			this.textUserName.Location = new System.Drawing.Point(93, 26);
			this.textUserName.Name = "textUserName";
			this.textUserName.Size = new System.Drawing.Size(214, 19);
			this.textUserName.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 30);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(35, 12);
			this.label5.TabIndex = 0;
			this.label5.Text = "名前：";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(12, 60);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(75, 12);
			this.label10.TabIndex = 1;
			this.label10.Text = "メールアドレス：";
			// 
			// textFromAddress
			// 
			this.textFromAddress.Location = new System.Drawing.Point(93, 55);
			this.textFromAddress.Name = "textFromAddress";
			this.textFromAddress.Size = new System.Drawing.Size(214, 19);
			this.textFromAddress.TabIndex = 4;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(34, 136);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(111, 12);
			this.label14.TabIndex = 9;
			this.label14.Text = "配信先メールアドレス：";
			// 
			// listAddressView
			// 
			this.listAddressView.ContextMenuStrip = this.contextMenuStripListView;
			this.listAddressView.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listAddressView.FullRowSelect = true;
			this.listAddressView.GridLines = true;
			this.listAddressView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listAddressView.Location = new System.Drawing.Point(36, 181);
			this.listAddressView.Name = "listAddressView";
			this.listAddressView.Size = new System.Drawing.Size(324, 155);
			this.listAddressView.TabIndex = 8;
			this.listAddressView.UseCompatibleStateImageBehavior = false;
			this.listAddressView.View = System.Windows.Forms.View.Details;
			// 
			// contextMenuStripListView
			// 
			this.contextMenuStripListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.削除ToolStripMenuItem});
			this.contextMenuStripListView.Name = "contextMenuStripListView";
			this.contextMenuStripListView.Size = new System.Drawing.Size(95, 26);
			this.contextMenuStripListView.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
			// 
			// 削除ToolStripMenuItem
			// 
			this.削除ToolStripMenuItem.Name = "削除ToolStripMenuItem";
			this.削除ToolStripMenuItem.Size = new System.Drawing.Size(94, 22);
			this.削除ToolStripMenuItem.Text = "削除";
			// 
			// bnAddList
			// 
			this.bnAddList.Location = new System.Drawing.Point(296, 154);
			this.bnAddList.Name = "bnAddList";
			this.bnAddList.Size = new System.Drawing.Size(64, 21);
			this.bnAddList.TabIndex = 7;
			this.bnAddList.Text = "追加";
			this.bnAddList.UseVisualStyleBackColor = true;
			this.bnAddList.Click += new System.EventHandler(this.bnAddList_Click);
			// 
			// textToAddress
			// 
			this.textToAddress.Font = new System.Drawing.Font("MS UI Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.textToAddress.Location = new System.Drawing.Point(36, 154);
			this.textToAddress.Name = "textToAddress";
			this.textToAddress.Size = new System.Drawing.Size(251, 21);
			this.textToAddress.TabIndex = 6;
			// 
			// tabpMailTest
			// 
			this.tabpMailTest.Controls.Add(this.radioOptional);
			this.tabpMailTest.Controls.Add(this.radioRegistered);
			this.tabpMailTest.Controls.Add(this.bnMailTest);
			this.tabpMailTest.Controls.Add(this.textTestMessageBody);
			this.tabpMailTest.Controls.Add(this.label13);
			this.tabpMailTest.Controls.Add(this.textTestEmailAddress);
			this.tabpMailTest.Controls.Add(this.label12);
			this.tabpMailTest.Location = new System.Drawing.Point(4, 21);
			this.tabpMailTest.Name = "tabpMailTest";
			this.tabpMailTest.Size = new System.Drawing.Size(397, 353);
			this.tabpMailTest.TabIndex = 2;
			this.tabpMailTest.Text = "メールテスト";
			this.tabpMailTest.UseVisualStyleBackColor = true;
			// 
			// radioOptional
			// 
			this.radioOptional.AutoSize = true;
			this.radioOptional.Location = new System.Drawing.Point(55, 71);
			this.radioOptional.Name = "radioOptional";
			this.radioOptional.Size = new System.Drawing.Size(151, 16);
			this.radioOptional.TabIndex = 14;
			this.radioOptional.TabStop = true;
			this.radioOptional.Text = "下記のメールアドレスに送る";
			this.radioOptional.UseVisualStyleBackColor = true;
			this.radioOptional.CheckedChanged += new System.EventHandler(this.radioOptional_CheckedChanged);
			// 
			// radioRegistered
			// 
			this.radioRegistered.AutoSize = true;
			this.radioRegistered.Location = new System.Drawing.Point(55, 46);
			this.radioRegistered.Name = "radioRegistered";
			this.radioRegistered.Size = new System.Drawing.Size(224, 16);
			this.radioRegistered.TabIndex = 13;
			this.radioRegistered.TabStop = true;
			this.radioRegistered.Text = "登録されている配信先メールアドレスに送る";
			this.radioRegistered.UseVisualStyleBackColor = true;
			this.radioRegistered.CheckedChanged += new System.EventHandler(this.radioRegistered_CheckedChanged);
			// 
			// bnMailTest
			// 
			this.bnMailTest.Location = new System.Drawing.Point(159, 276);
			this.bnMailTest.Name = "bnMailTest";
			this.bnMailTest.Size = new System.Drawing.Size(78, 37);
			this.bnMailTest.TabIndex = 2;
			this.bnMailTest.Text = "送信";
			this.bnMailTest.UseVisualStyleBackColor = true;
			this.bnMailTest.Click += new System.EventHandler(this.MailTestBn_Click);
			// 
			// textTestMessageBody
			// 
			this.textTestMessageBody.Location = new System.Drawing.Point(55, 156);
			this.textTestMessageBody.Multiline = true;
			this.textTestMessageBody.Name = "textTestMessageBody";
			this.textTestMessageBody.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textTestMessageBody.Size = new System.Drawing.Size(304, 91);
			this.textTestMessageBody.TabIndex = 1;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(34, 134);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(63, 12);
			this.label13.TabIndex = 12;
			this.label13.Text = "メール本文：";
			// 
			// textTestEmailAddress
			// 
			this.textTestEmailAddress.Location = new System.Drawing.Point(73, 92);
			this.textTestEmailAddress.Name = "textTestEmailAddress";
			this.textTestEmailAddress.Size = new System.Drawing.Size(286, 19);
			this.textTestEmailAddress.TabIndex = 0;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(34, 24);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(125, 12);
			this.label12.TabIndex = 5;
			this.label12.Text = "テスト配信メールアドレス：";
			// 
			// bnSetOk
			// 
			this.bnSetOk.Location = new System.Drawing.Point(264, 400);
			this.bnSetOk.Name = "bnSetOk";
			this.bnSetOk.Size = new System.Drawing.Size(78, 38);
			this.bnSetOk.TabIndex = 6;
			this.bnSetOk.Text = "保存";
			this.bnSetOk.UseVisualStyleBackColor = true;
			this.bnSetOk.Click += new System.EventHandler(this.SetOkBn_Click);
			// 
			// bnSetCancel
			// 
			this.bnSetCancel.Location = new System.Drawing.Point(89, 400);
			this.bnSetCancel.Name = "bnSetCancel";
			this.bnSetCancel.Size = new System.Drawing.Size(78, 38);
			this.bnSetCancel.TabIndex = 7;
			this.bnSetCancel.Text = "キャンセル";
			this.bnSetCancel.UseVisualStyleBackColor = true;
			this.bnSetCancel.Click += new System.EventHandler(this.SetCancelBn_Click);
			// 
			// SettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(430, 444);
			this.Controls.Add(this.bnSetCancel);
			this.Controls.Add(this.bnSetOk);
			this.Controls.Add(this.tabSetting);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "設定";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingForm_FormClosed);
			this.tabSetting.ResumeLayout(false);
			this.tabpSystem.ResumeLayout(false);
			this.tabpSystem.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.tabpMailServer.ResumeLayout(false);
			this.tabpMailServer.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabpUserInfo.ResumeLayout(false);
			this.tabpUserInfo.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.contextMenuStripListView.ResumeLayout(false);
			this.tabpMailTest.ResumeLayout(false);
			this.tabpMailTest.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelDataSaveInterval;
		private System.Windows.Forms.TextBox textMessageBody;
		private System.Windows.Forms.TextBox textDataSaveInterval;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textMailDeliveryInterval;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textSmtpServer;
		private System.Windows.Forms.TextBox textPopUserId;
		private System.Windows.Forms.TextBox textPopPassword;
		private System.Windows.Forms.CheckBox checkSmtps;
		private System.Windows.Forms.TabControl tabSetting;
		private System.Windows.Forms.TabPage tabpSystem;
		private System.Windows.Forms.TabPage tabpMailServer;
		private System.Windows.Forms.Button bnSetOk;
		private System.Windows.Forms.Button bnSetCancel;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TabPage tabpMailTest;
		private System.Windows.Forms.Button bnMailTest;
		private System.Windows.Forms.TextBox textTestMessageBody;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textTestEmailAddress;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button bnSaveDirRef;
		private System.Windows.Forms.TextBox textSaveDir;
		private System.Windows.Forms.Label labelSaveDir;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TextBox textSmtpUserId;
		private System.Windows.Forms.CheckBox checkSmtpAuthPlain;
		private System.Windows.Forms.CheckBox checkSmtpAuth;
		private System.Windows.Forms.Label labelSmtpPassword;
		private System.Windows.Forms.Label labelSmtpUserId;
		private System.Windows.Forms.CheckBox checkSmtpUser;
		private System.Windows.Forms.CheckBox checkSmtpAuthCramMd5;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox checkSmtpAuthLogin;
		private System.Windows.Forms.TextBox textSmtpPassword;
		private System.Windows.Forms.CheckBox checkSaveDataToPc;
		private System.Windows.Forms.TabPage tabpUserInfo;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textFromAddress;
		private System.Windows.Forms.TextBox textUserName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textToAddress;
		private System.Windows.Forms.Button bnAddList;
		private System.Windows.Forms.ListView listAddressView;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripListView;
		private System.Windows.Forms.ToolStripMenuItem 削除ToolStripMenuItem;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textContents56;
		private System.Windows.Forms.TextBox textContents45;
		private System.Windows.Forms.TextBox textContents34;
		private System.Windows.Forms.TextBox textContents23;
		private System.Windows.Forms.TextBox textContents12;
		private System.Windows.Forms.TextBox textContents01;
		private System.Windows.Forms.TextBox textLevel1;
		private System.Windows.Forms.TextBox textLevel2;
		private System.Windows.Forms.TextBox textLevel3;
		private System.Windows.Forms.TextBox textLevel4;
		private System.Windows.Forms.TextBox textLevel5;
		private System.Windows.Forms.TextBox textBox13;
		private System.Windows.Forms.TextBox textBox12;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.RadioButton radioOptional;
		private System.Windows.Forms.RadioButton radioRegistered;
		private System.Windows.Forms.RadioButton radioSportsLebel;
		private System.Windows.Forms.RadioButton radioWorkLebel;
		private System.Windows.Forms.RadioButton radioUserLebel;
	}
}
