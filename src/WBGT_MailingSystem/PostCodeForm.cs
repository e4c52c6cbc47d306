/*
 * Asks for a postal code in a 000-0000 masked box and returns it in szPostCode with DialogResult
 * OK, or closes with Cancel.
 */
using System;
using System.Windows.Forms;

using Garlenor.Utility;

namespace WBGT_MailingSystem
{
	public partial class PostCodeForm : Form
	{
		public string szPostCode;

		public PostCodeForm(string szCode)
		{
			InitializeComponent();

			maskedTextPostCode.Text	= szCode;
		}
		private void bnRegist_Click(object sender, EventArgs e)
		{
			maskedTextPostCode.Text = StringConvert.MapString(StringConvert.LCMAP.HALFWIDTH, maskedTextPostCode.Text);
			// Only a full entry of seven digits plus the mask's hyphen has 8 characters and no
			// spaces; any other entry cancels and leaves szPostCode unset.
			if((maskedTextPostCode.Text.Contains(" ")) || maskedTextPostCode.Text.Length != 8)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			szPostCode	= maskedTextPostCode.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
