/*
 * A Button drawn round: an elliptic face set in a recess of RecessDepth pixels, with a bevel of
 * BevelDepth pixels and, when Dome is set, a highlight that makes the face look domed. Clicks,
 * Enabled and Text work as on a Button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElviVel.UserControls.Buttons
{
	/// <summary>
	/// Round button
	/// </summary>
	public class RoundButton : Button
	{
		private int bevelDepth = 1;
		private bool dome = false;
		private int recessDepth = 0;
		private bool pressed = false;

		public RoundButton()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
		}

		/// <summary>
		/// Width of the bevel around the face
		/// </summary>
		[Category("Appearance"), DefaultValue(1)]
		public int BevelDepth
		{
			get { return bevelDepth; }
			set { bevelDepth = value; Invalidate(); }
		}

		/// <summary>
		/// Draws the face domed
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool Dome
		{
			get { return dome; }
			set { dome = value; Invalidate(); }
		}

		/// <summary>
		/// Depth of the recess that holds the button
		/// </summary>
		[Category("Appearance"), DefaultValue(0)]
		[Editor(typeof(RecessEditor), typeof(UITypeEditor))]
		public int RecessDepth
		{
			get { return recessDepth; }
			set { recessDepth = value; Invalidate(); }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			pressed = true;
			base.OnMouseDown(e);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pressed = false;
			base.OnMouseUp(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// 背景
			Color parentColor = (Parent != null) ? Parent.BackColor : SystemColors.Control;
			using (SolidBrush br = new SolidBrush(parentColor))
			{
				g.FillRectangle(br, ClientRectangle);
			}

			// くぼみ
			Rectangle rcRecess = new Rectangle(0, 0, Width - 1, Height - 1);
			if (recessDepth > 0)
			{
				using (SolidBrush br = new SolidBrush(ControlPaint.Dark(parentColor)))
				{
					g.FillEllipse(br, rcRecess);
				}
			}

			// ベベル
			Rectangle rcBevel = Rectangle.Inflate(rcRecess, -recessDepth, -recessDepth);
			Color faceColor = Enabled ? BackColor : ControlPaint.Light(BackColor);
			using (LinearGradientBrush br = new LinearGradientBrush(rcBevel, ControlPaint.LightLight(faceColor), ControlPaint.Dark(faceColor), pressed ? 225F : 45F))
			{
				g.FillEllipse(br, rcBevel);
			}

			// 表面
			Rectangle rcFace = Rectangle.Inflate(rcBevel, -bevelDepth, -bevelDepth);
			using (SolidBrush br = new SolidBrush(faceColor))
			{
				g.FillEllipse(br, rcFace);
			}
			if (dome && !pressed)
			{
				Rectangle rcHighlight = new Rectangle(rcFace.X + rcFace.Width / 6, rcFace.Y + 2, rcFace.Width * 2 / 3, rcFace.Height / 2);
				using (LinearGradientBrush br = new LinearGradientBrush(rcHighlight, Color.FromArgb(160, Color.White), Color.FromArgb(0, Color.White), 90F))
				{
					g.FillEllipse(br, rcHighlight);
				}
			}

			// テキスト
			Rectangle rcText = rcFace;
			if (pressed)
			{
				rcText.Offset(1, 1);
			}
			TextRenderer.DrawText(g, Text, Font, rcText, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}
	}
}
