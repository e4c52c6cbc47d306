namespace WBGT_MailingSystem
{
	partial class InfomationForm
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfomationForm));
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textVersion = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.CloseBn = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.bnPostCode = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 114);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(381, 12);
			this.label2.TabIndex = 1;
			this.label2.Text = "Copyright (C) 2012 SAMPLE INSTRUMENTS CO.,LTD.";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(139, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "WBGTメール配信ソフトウェア";
			// 
			// textVersion
			// 
			this.textVersion.AutoSize = true;
			this.textVersion.Location = new System.Drawing.Point(142, 38);
			this.textVersion.Name = "textVersion";
			this.textVersion.Size = new System.Drawing.Size(68, 12);
			this.textVersion.TabIndex = 3;
			this.textVersion.Text = "Version *.**";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 38);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(119, 12);
			this.label4.TabIndex = 6;
			this.label4.Text = "WBGT Mailing System";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(79, 93);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(125, 12);
			this.label5.TabIndex = 7;
			this.label5.Text = "サンプル計測株式会社";
			// 
			// CloseBn
			// 
			this.CloseBn.Location = new System.Drawing.Point(182, 147);
			this.CloseBn.Name = "CloseBn";
			this.CloseBn.Size = new System.Drawing.Size(80, 37);
			this.CloseBn.TabIndex = 8;
			this.CloseBn.Text = "閉じる";
			this.CloseBn.UseVisualStyleBackColor = true;
			this.CloseBn.Click += new System.EventHandler(this.CloseBn_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::WBGT_MailingSystem.Properties.Resources.GARLENOR;
			this.pictureBox2.Location = new System.Drawing.Point(16, 84);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(53, 24);
			this.pictureBox2.TabIndex = 9;
			this.pictureBox2.TabStop = false;
			// 
			// bnPostCode
			// 
			this.bnPostCode.BackColor = System.Drawing.Color.Wheat;
			this.bnPostCode.Location = new System.Drawing.Point(354, 12);
			this.bnPostCode.Name = "bnPostCode";
			this.bnPostCode.Size = new System.Drawing.Size(78, 41);
			this.bnPostCode.TabIndex = 12;
			this.bnPostCode.Text = "*****  *****";
			this.bnPostCode.UseVisualStyleBackColor = false;
			this.bnPostCode.Click += new System.EventHandler(this.bnPostCode_Click);
			// 
			// InfomationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(444, 201);
			this.Controls.Add(this.bnPostCode);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.CloseBn);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textVersion);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfomationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "情報";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label textVersion;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button CloseBn;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Button bnPostCode;
	}
}
