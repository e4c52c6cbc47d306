namespace WBGT_MailingSystem
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.textWbgtStr = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textRhStr = new System.Windows.Forms.TextBox();
            this.textTgStr = new System.Windows.Forms.TextBox();
            this.textTaStr = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.GarlenorLink = new System.Windows.Forms.LinkLabel();
            this.timerMainForm = new System.Windows.Forms.Timer(this.components);
            this.labelMailError = new System.Windows.Forms.Label();
            this.lbStateLed = new RenvoMex.IndustrialCtrls.Leds.LBLed();
            this.bnInfoMation = new ElviVel.UserControls.Buttons.RoundButton();
            this.bnSetting = new ElviVel.UserControls.Buttons.RoundButton();
            this.bnStart = new ElviVel.UserControls.Buttons.RoundButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.Controls.Add(this.textWbgtStr);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textRhStr);
            this.panel1.Controls.Add(this.textTgStr);
            this.panel1.Controls.Add(this.textTaStr);
            this.panel1.Controls.Add(this.lbStateLed);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(27, 12);
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel1.Size = new System.Drawing.Size(259, 185);
            this.panel1.TabIndex = 4;
            // 
            // textWbgtStr
            // 
            this.textWbgtStr.BackColor = System.Drawing.Color.Gainsboro;
            this.textWbgtStr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textWbgtStr.Font = new System.Drawing.Font("MS UI Gothic", 54F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textWbgtStr.Location = new System.Drawing.Point(23, 31);
            this.textWbgtStr.Name = "textWbgtStr";
            this.textWbgtStr.Size = new System.Drawing.Size(166, 72);
            this.textWbgtStr.TabIndex = 18;
            this.textWbgtStr.Text = "--.-";
            this.textWbgtStr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(157, 162);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 12);
            this.label8.TabIndex = 17;
            this.label8.Text = "％";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(157, 143);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 12);
            this.label7.TabIndex = 16;
            this.label7.Text = "℃";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(157, 124);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "℃";
            // 
            // textRhStr
            // 
            this.textRhStr.BackColor = System.Drawing.Color.Gainsboro;
            this.textRhStr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textRhStr.Location = new System.Drawing.Point(106, 161);
            this.textRhStr.Name = "textRhStr";
            this.textRhStr.Size = new System.Drawing.Size(42, 12);
            this.textRhStr.TabIndex = 14;
            this.textRhStr.Text = "--.-";
            this.textRhStr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textTgStr
            // 
            this.textTgStr.BackColor = System.Drawing.Color.Gainsboro;
            this.textTgStr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textTgStr.Location = new System.Drawing.Point(106, 142);
            this.textTgStr.Name = "textTgStr";
            this.textTgStr.Size = new System.Drawing.Size(42, 12);
            this.textTgStr.TabIndex = 13;
            this.textTgStr.Text = "--.-";
            this.textTgStr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textTaStr
            // 
            this.textTaStr.BackColor = System.Drawing.Color.Gainsboro;
            this.textTaStr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textTaStr.Location = new System.Drawing.Point(106, 123);
            this.textTaStr.Name = "textTaStr";
            this.textTaStr.Size = new System.Drawing.Size(42, 12);
            this.textTaStr.TabIndex = 12;
            this.textTaStr.Text = "--.-";
            this.textTaStr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(21, 163);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "相対湿度(RH) :";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new System.Drawing.Point(7, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 16);
            this.label5.TabIndex = 9;
            this.label5.Text = "WBGT";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 143);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "黒球温度(Tg):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "気温(Ta) :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(189, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 48);
            this.label2.TabIndex = 1;
            this.label2.Text = "℃";
            // 
            // GarlenorLink
            // 
            this.GarlenorLink.AutoSize = true;
            this.GarlenorLink.Location = new System.Drawing.Point(157, 387);
            this.GarlenorLink.Name = "GarlenorLink";
            this.GarlenorLink.Size = new System.Drawing.Size(143, 12);
            this.GarlenorLink.TabIndex = 5;
            this.GarlenorLink.TabStop = true;
            this.GarlenorLink.Text = "http://www.sensor-maker.example";
            this.GarlenorLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.GarlenorLink_LinkClicked);
            // 
            // timerMainForm
            // 
            this.timerMainForm.Tick += new System.EventHandler(this.timerMainForm_Tick);
            // 
            // labelMailError
            // 
            this.labelMailError.AutoSize = true;
            this.labelMailError.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelMailError.ForeColor = System.Drawing.Color.Red;
            this.labelMailError.Location = new System.Drawing.Point(28, 387);
            this.labelMailError.Name = "labelMailError";
            this.labelMailError.Size = new System.Drawing.Size(92, 12);
            this.labelMailError.TabIndex = 6;
            this.labelMailError.Text = "メール配信エラー";
            this.labelMailError.Visible = false;
            // 
            // lbStateLed
            // 
            this.lbStateLed.BackColor = System.Drawing.Color.Transparent;
            this.lbStateLed.BlinkInterval = 500;
            this.lbStateLed.Label = "";
            this.lbStateLed.LabelPosition = RenvoMex.IndustrialCtrls.Leds.LBLed.LedLabelPosition.Top;
            this.lbStateLed.LedColor = System.Drawing.Color.Gray;
            this.lbStateLed.LedSize = new System.Drawing.SizeF(12F, 12F);
            this.lbStateLed.Location = new System.Drawing.Point(238, 4);
            this.lbStateLed.Name = "lbStateLed";
            this.lbStateLed.Renderer = null;
            this.lbStateLed.Size = new System.Drawing.Size(17, 16);
            this.lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.Off;
            this.lbStateLed.Style = RenvoMex.IndustrialCtrls.Leds.LBLed.LedStyle.Circular;
            this.lbStateLed.TabIndex = 11;
            // 
            // bnInfoMation
            // 
            this.bnInfoMation.BackColor = System.Drawing.Color.PaleTurquoise;
            this.bnInfoMation.BevelDepth = 1;
            this.bnInfoMation.Dome = true;
            this.bnInfoMation.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.bnInfoMation.ForeColor = System.Drawing.Color.Navy;
            this.bnInfoMation.Location = new System.Drawing.Point(168, 317);
            this.bnInfoMation.Name = "bnInfoMation";
            this.bnInfoMation.RecessDepth = 3;
            this.bnInfoMation.Size = new System.Drawing.Size(118, 53);
            this.bnInfoMation.TabIndex = 3;
            this.bnInfoMation.Text = "情報";
            this.bnInfoMation.UseVisualStyleBackColor = false;
            this.bnInfoMation.Click += new System.EventHandler(this.InfoMationBn_Click);
            // 
            // bnSetting
            // 
            this.bnSetting.BackColor = System.Drawing.Color.PaleTurquoise;
            this.bnSetting.BevelDepth = 1;
            this.bnSetting.Dome = true;
            this.bnSetting.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.bnSetting.ForeColor = System.Drawing.Color.Navy;
            this.bnSetting.Location = new System.Drawing.Point(27, 317);
            this.bnSetting.Name = "bnSetting";
            this.bnSetting.RecessDepth = 3;
            this.bnSetting.Size = new System.Drawing.Size(118, 53);
            this.bnSetting.TabIndex = 2;
            this.bnSetting.Text = "設定";
            this.bnSetting.UseVisualStyleBackColor = false;
            this.bnSetting.Click += new System.EventHandler(this.SettingBn_Click);
            // 
            // bnStart
            // 
            this.bnStart.BackColor = System.Drawing.Color.CornflowerBlue;
            this.bnStart.BevelDepth = 1;
            this.bnStart.Dome = true;
            this.bnStart.Enabled = false;
            this.bnStart.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.bnStart.ForeColor = System.Drawing.Color.Navy;
            this.bnStart.Location = new System.Drawing.Point(27, 225);
            this.bnStart.Name = "bnStart";
            this.bnStart.RecessDepth = 5;
            this.bnStart.Size = new System.Drawing.Size(259, 86);
            this.bnStart.TabIndex = 1;
            this.bnStart.Text = "開始";
            this.bnStart.UseVisualStyleBackColor = false;
            this.bnStart.Click += new System.EventHandler(this.StartBn_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(312, 408);
            this.Controls.Add(this.labelMailError);
            this.Controls.Add(this.GarlenorLink);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bnInfoMation);
            this.Controls.Add(this.bnSetting);
            this.Controls.Add(this.bnStart);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WBGT Mailing System";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ElviVel.UserControls.Buttons.RoundButton bnStart;
        private ElviVel.UserControls.Buttons.RoundButton bnSetting;
        private ElviVel.UserControls.Buttons.RoundButton bnInfoMation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel GarlenorLink;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private RenvoMex.IndustrialCtrls.Leds.LBLed lbStateLed;
        private System.Windows.Forms.TextBox textTaStr;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textRhStr;
        private System.Windows.Forms.TextBox textTgStr;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textWbgtStr;
        private System.Windows.Forms.Timer timerMainForm;
        private System.Windows.Forms.Label labelMailError;
    }
}
