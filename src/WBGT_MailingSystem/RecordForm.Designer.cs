namespace WBGT_MailingSystem
{
	partial class RecordForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordForm));
			this.listMailRecord = new System.Windows.Forms.ListView();
			this.bnReturn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listMailRecord
			// 
			this.listMailRecord.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listMailRecord.FullRowSelect = true;
			this.listMailRecord.GridLines = true;
			this.listMailRecord.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listMailRecord.Location = new System.Drawing.Point(34, 23);
			this.listMailRecord.Name = "listMailRecord";
			this.listMailRecord.Size = new System.Drawing.Size(359, 260);
			this.listMailRecord.TabIndex = 0;
			this.listMailRecord.UseCompatibleStateImageBehavior = false;
			this.listMailRecord.View = System.Windows.Forms.View.Details;
			// 
			// bnReturn
			// 
			this.bnReturn.Location = new System.Drawing.Point(166, 298);
			this.bnReturn.Name = "bnReturn";
			this.bnReturn.Size = new System.Drawing.Size(94, 38);
			this.bnReturn.TabIndex = 1;
			this.bnReturn.Text = "戻る";
			this.bnReturn.UseVisualStyleBackColor = true;
			this.bnReturn.Click += new System.EventHandler(this.bnReturn_Click);
			// 
			// RecordForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(426, 348);
			this.Controls.Add(this.bnReturn);
			this.Controls.Add(this.listMailRecord);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecordForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "メール配信履歴";
			this.Load += new System.EventHandler(this.RecordForm_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button bnReturn;
		public System.Windows.Forms.ListView listMailRecord;
	}
}
