/*
 * An about dialog that shows the version, adds a system-menu item that opens the delivery history,
 * and lets the user change the postal code. The code is read from Parameter.System.szPostCode, and
 * a changed value is written back there and saved to the default ini file through KIni.
 */
using System;
using System.Windows.Forms;

using Garlenor.Utility;

namespace WBGT_MailingSystem
{
	public partial class InfomationForm : Form
	{
		// ソフトウェアのバージョン変更が発生した場合にこのパラメータを書き換える
		public	static	string	SOFTWARE_VERSION = "1.01";

		/// <summary>
		/// This id is passed with ShowRecord to the menu helper's Add, and WndProc routes window
		/// messages through the same helper.
		/// </summary>
		private const int	IDM_DEBUG_MENUE	= 500;

		private RuleWindowMenu	windowMenuRuler;

		//-------------------------------------------------------------------------------------
		// コンストラクタ
		//-------------------------------------------------------------------------------------
		public InfomationForm(string szCommStr)
		{
			InitializeComponent();

			windowMenuRuler	= new RuleWindowMenu(this);
			windowMenuRuler.AddSeparator();
			windowMenuRuler.Add("配信履歴の表示", IDM_DEBUG_MENUE, new EventHandler(ShowRecord));

			if(szCommStr != "")
				this.Text = "情報 (" + szCommStr + ")";
			else
				this.Text = "情報";

			bnPostCodeText(false);

			textVersion.Text	= "Version " + InfomationForm.SOFTWARE_VERSION;
		}

		//-------------------------------------------------------------------------------------
		// 送信履歴の表示
		//-------------------------------------------------------------------------------------
		private void ShowRecord(object sernder, EventArgs e)
		{
			// 履歴の表示
			RecordForm recordForm	= new RecordForm();
			recordForm.ShowDialog();
			recordForm.Dispose();
		}

		//-------------------------------------------------------------------------------------
		// ウィンドウメニューのイベントの実行
		//-------------------------------------------------------------------------------------
		protected override void WndProc(ref Message m)
		{
			// Messages that the menu helper reports as not handled go on to the normal form
			// processing.
			if(!windowMenuRuler.WindowMenuProc(ref m)) base.WndProc(ref m);
		}


		//-------------------------------------------------------------------------------------
		// 閉じるボタン押下
		//-------------------------------------------------------------------------------------
		private void CloseBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}


		// 郵便番号登録ボタン押下----------------------------------
		private void bnPostCode_Click(object sender, EventArgs e)
		{
			// The dialog starts from the current code, so the user edits it rather than typing it
			// again.
			PostCodeForm	pForm = new PostCodeForm(Parameter.System.szPostCode);

			if(pForm.ShowDialog() == DialogResult.OK)
			{
				// A dialog closed with Cancel, or an unchanged code, leaves both the setting and
				// the ini file untouched.
				if(Parameter.System.szPostCode != pForm.szPostCode)
				{
					KIni		Ini;
					Ini	= new KIni();

					Parameter.System.szPostCode = pForm.szPostCode;
					// The in-memory value is updated first, then saved under Parameter.SYSTEM_INFO
					// and Parameter.POSTCODE in the ini file named after the product.
					Ini.WriteValue(Parameter.SYSTEM_INFO, Parameter.POSTCODE, Parameter.System.szPostCode);

					bnPostCodeText(true);
				}
			}
			pForm.Dispose();
		}

		// 郵便番号ボタンのテキストを更新
		private void bnPostCodeText(bool IsInvalidate)
		{
			// The button shows two lines, the label and then the code after the postal mark; for
			// example, 123-4567 gives 〒123-4567 on the second line.
			bnPostCode.Text = "測定場所\n〒" + Parameter.System.szPostCode;
			if(IsInvalidate)bnPostCode.Invalidate();
		}
	}
}
