/*
 * A dialog that fills a one-column list with the mail delivery history once, in the constructor,
 * from MailDelivery.GetNextRecord. Reading starts with true and continues with false for at most
 * MailDelivery.MAX_RECORD records. Each record after the first is inserted at the top, so the list
 * shows the records in the reverse of the order read. A null record stops filling but keeps the
 * rows already added.
 */
using System;
using System.Windows.Forms;

namespace WBGT_MailingSystem
{
	public partial class RecordForm : Form
	{
		// 初期化------------------------------------------------
		public RecordForm()
		{
			InitializeComponent();

			// There is a single wide column, and the designer hides its header, so each record is
			// one text row.
			listMailRecord.Columns.Add("*******", 1500);

            // 最初のレコードを取得する
            string record = MailDelivery.GetNextRecord(true);

            // 記録されている値を表示する
            for (int i = 0; i < MailDelivery.MAX_RECORD; i++)
            {
                // もう読み込むレコードがない
                if (record == "")
                    break;
                // レコードが読み込めない
                if (record == null)
                    return;

                // 最初のコレクションの場合には、通常のAdd
                if (i == 0)
                    listMailRecord.Items.Add(record);
                else
                    // それ以降は1つ目のコレクションに挿入する
                    // (読み込み順は単純にレコードの順になるので、挿入により逆順になる)
                    listMailRecord.Items.Insert(0, record);

                // 次のレコードを探す
                record = MailDelivery.GetNextRecord(false);
            }
		}


		//-------------------------------------------------------------------------------------
		// フォームロード
		//-------------------------------------------------------------------------------------
		private void RecordForm_Load(object sender, EventArgs e)
		{
		}

		//-------------------------------------------------------------------------------------
		// 戻る
		//-------------------------------------------------------------------------------------
		private void bnReturn_Click(object sender, EventArgs e)
		{
			// OK is reported to the caller, although InfomationForm ignores the result of
			// ShowDialog.
			DialogResult	= DialogResult.OK;
			Close();
		}
	}
}
