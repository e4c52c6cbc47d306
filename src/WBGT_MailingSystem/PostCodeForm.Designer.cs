namespace WBGT_MailingSystem
{
	partial class PostCodeForm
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

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostCodeForm));
			this.bnRegist = new System.Windows.Forms.Button();
			this.maskedTextPostCode = new System.Windows.Forms.MaskedTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// bnRegist
			// 
			this.bnRegist.Location = new System.Drawing.Point(97, 122);
			this.bnRegist.Name = "bnRegist";
			this.bnRegist.Size = new System.Drawing.Size(98, 41);
			this.bnRegist.TabIndex = 0;
			this.bnRegist.Text = "登録";
			this.bnRegist.UseVisualStyleBackColor = true;
			this.bnRegist.Click += new System.EventHandler(this.bnRegist_Click);
			// 
			// maskedTextPostCode
			// 
			this.maskedTextPostCode.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.maskedTextPostCode.Location = new System.Drawing.Point(94, 57);
			this.maskedTextPostCode.Mask = "000-0000";
			this.maskedTextPostCode.Name = "maskedTextPostCode";
			this.maskedTextPostCode.Size = new System.Drawing.Size(105, 28);
			this.maskedTextPostCode.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.Location = new System.Drawing.Point(15, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(263, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "測定場所の郵便番号を入力してください";
			// 
			// PostCodeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 201);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.maskedTextPostCode);
			this.Controls.Add(this.bnRegist);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PostCodeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "郵便番号";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button bnRegist;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MaskedTextBox maskedTextPostCode;
	}
}
