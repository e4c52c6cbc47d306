/*
 * The drop-down list that RecessEditor shows: one row per recess depth. Picking a row sets Recess
 * and closes the drop-down through the editor service.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ElviVel.UserControls.Buttons
{
	/// <summary>
	/// Drop-down list of the recess depths
	/// </summary>
	public class RecessEditorControl : ListBox
	{
		private const int MAX_RECESS = 15;

		private IWindowsFormsEditorService editorService;
		private int recess = 0;

		public RecessEditorControl(IWindowsFormsEditorService editorService)
		{
			this.editorService = editorService;
			this.BorderStyle = BorderStyle.None;
			for (int i = 0; i <= MAX_RECESS; i++)
			{
				this.Items.Add(i);
			}
			this.Height = this.ItemHeight * 8;
		}

		/// <summary>
		/// Depth of the recess
		/// </summary>
		public int Recess
		{
			get { return recess; }
			set
			{
				recess = value;
				SelectedIndex = (value >= 0 && value <= MAX_RECESS) ? value : -1;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// 選択が変わったら値を確定してドロップダウンを閉じる
			if (SelectedIndex >= 0 && SelectedIndex != recess)
			{
				recess = SelectedIndex;
				editorService.CloseDropDown();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			editorService.CloseDropDown();
		}
	}
}
