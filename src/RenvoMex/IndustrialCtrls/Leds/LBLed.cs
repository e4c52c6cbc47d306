/*
 * Draws a round led that is on, off or blinking, with an optional label above it. Setting State to
 * Blink starts a UI-thread timer whose ticks flip blinkIsOn and invalidate the control; any other
 * state stops the timer. Each paint calls Update and then Draw on the assigned renderer, or on the
 * default LBLedRenderer when none is assigned. The renderer reads the led's public properties and
 * IsLit to place the label and the led and to pick the fill colour. The timer belongs to the
 * control and is disposed with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenvoMex.IndustrialCtrls.Base;
using RenvoMex.IndustrialCtrls.Utils;


namespace RenvoMex.IndustrialCtrls.Leds
{
    /// <summary>
    /// Led control: a round led that is on, off or blinking, with an optional label
    /// </summary>
    public class LBLed : Control
    {
        /// <summary>
        /// Led states
        /// </summary>
        public enum LedState
        {
            Off = 0,
            On,
            Blink,
        }

        /// <summary>
        /// Led styles
        /// </summary>
        public enum LedStyle
        {
            Circular = 0,
        }

        /// <summary>
        /// Label positions
        /// </summary>
        public enum LedLabelPosition
        {
            Top = 0,
        }

        private Color ledColor = Color.Red;
        private LedState state = LedState.Off;
        private LedStyle style = LedStyle.Circular;
        private LedLabelPosition labelPosition = LedLabelPosition.Top;
        private string label = "";
        private SizeF ledSize = new SizeF(10F, 10F);
        private bool blinkIsOn = false;
        /// <summary>
        /// Windows Forms timer: Tick runs on the UI thread, so OnBlink can call Invalidate
        /// directly.
        /// </summary>
        private Timer tmrBlink = new Timer();
        private ILBRenderer renderer = null;
        /// <summary>
        /// Built and bound to this control in the constructor; used whenever Renderer is null.
        /// </summary>
        private ILBRenderer defaultRenderer = null;

        public LBLed()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.UserPaint, true);

            this.defaultRenderer = new LBLedRenderer();
            this.defaultRenderer.Control = this;

            // Default blink half-period; BlinkInterval reads and writes this same timer value, so
            // there is no separate field to keep in step.
            this.tmrBlink.Interval = 500;
            this.tmrBlink.Tick += new EventHandler(this.OnBlink);
        }

        [Category("Led"), Description("Color of the led")]
        public Color LedColor
        {
            get { return this.ledColor; }
            set { this.ledColor = value; this.Invalidate(); }
        }

        [Category("Led"), Description("State of the led")]
        public LedState State
        {
            get { return this.state; }
            set
            {
                this.state = value;
                if (this.state == LedState.Blink)
                {
                    // Resetting to lit makes the repaint right after switching to Blink show the
                    // led on, and each tick flips it from there.
                    this.blinkIsOn = true;
                    this.tmrBlink.Start();
                }
                else
                {
                    // blinkIsOn keeps its last value here, but IsLit ignores it outside Blink, so
                    // a stale phase never shows.
                    this.tmrBlink.Stop();
                }
                this.Invalidate();
            }
        }

        [Category("Led"), Description("Blink interval in milliseconds")]
        public int BlinkInterval
        {
            get { return this.tmrBlink.Interval; }
            // No Invalidate here: the interval only changes when the next tick comes, not what is
            // drawn.
            set { this.tmrBlink.Interval = value; }
        }

        [Category("Led"), Description("Text of the label")]
        public string Label
        {
            get { return this.label; }
            set { this.label = value; this.Invalidate(); }
        }

        [Category("Led"), Description("Position of the label")]
        public LedLabelPosition LabelPosition
        {
            get { return this.labelPosition; }
            set { this.labelPosition = value; this.Invalidate(); }
        }

        [Category("Led"), Description("Size of the led")]
        public SizeF LedSize
        {
            get { return this.ledSize; }
            set { this.ledSize = value; this.Invalidate(); }
        }

        [Category("Led"), Description("Style of the led")]
        public LedStyle Style
        {
            get { return this.style; }
            set { this.style = value; this.Invalidate(); }
        }

        /// <summary>
        /// Renderer of the control, null draws with the default renderer
        /// </summary>
        [Browsable(false)]
        public ILBRenderer Renderer
        {
            get { return this.renderer; }
            set
            {
                this.renderer = value;
                if (this.renderer != null)
                {
                    // The renderer is bound back to this led so its Draw can read the led's
                    // properties; null falls back to the default renderer, which stays bound from
                    // the constructor.
                    this.renderer.Control = this;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// True when the led is drawn lit
        /// </summary>
        internal bool IsLit
        {
            // Example: On gives true; Blink gives true on the ticks where blinkIsOn is true; Off
            // gives false whatever blinkIsOn holds.
            get { return this.state == LedState.On || (this.state == LedState.Blink && this.blinkIsOn); }
        }

        private void OnBlink(object sender, EventArgs e)
        {
            // With the default 500 ms interval the led is lit for 500 ms and dark for 500 ms, so
            // one full blink takes 1 s.
            this.blinkIsOn = !this.blinkIsOn;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ILBRenderer rend = (this.renderer != null) ? this.renderer : this.defaultRenderer;
            // Update runs on every paint, before Draw, whatever value it returns.
            rend.Update();
            rend.Draw(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the timer stops its ticks, so OnBlink no longer fires on a disposed
                // control.
                this.tmrBlink.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Default renderer of the led
    /// </summary>
    public class LBLedRenderer : LBRendererBase
    {
        public override void Draw(Graphics Gr)
        {
            // The led is found by casting the bound Control; any other object, or none, throws
            // before anything is drawn.
            LBLed led = this.Control as LBLed;
            if (led == null)
            {
                throw new System.NullReferenceException("Associated control is not valid");
            }

            // Centres the led in the control. Example: width 17 and LedSize 12 give X = (17 - 12)
            // / 2 = 2.5.
            RectangleF rcLed = new RectangleF((led.Width - led.LedSize.Width) / 2F,
                                              (led.Height - led.LedSize.Height) / 2F,
                                              led.LedSize.Width, led.LedSize.Height);

            // Label above the led
            if (led.Label != "")
            {
                SizeF szText = Gr.MeasureString(led.Label, led.Font);
                // Centres the label and the led together as one block. Example: height 40, text
                // height 14 and led height 10 give Y = 14 + (40 - 14 - 10) / 2 = 22, and the text
                // is drawn at 22 - 14 = 8.
                rcLed.Y = szText.Height + (led.Height - szText.Height - led.LedSize.Height) / 2F;
                using (SolidBrush br = new SolidBrush(led.ForeColor))
                {
                    Gr.DrawString(led.Label, led.Font, br, (led.Width - szText.Width) / 2F, rcLed.Y - szText.Height);
                }
            }

            // Led, dark when off
            Color clr = led.IsLit ? led.LedColor : LBColorManager.StepColor(led.LedColor, 40);
            // A lit led is filled with LedColor. Otherwise it is filled with StepColor(LedColor,
            // 40), so an off or dark-phase led still shows its hue.
            using (SolidBrush br = new SolidBrush(clr))
            {
                Gr.FillEllipse(br, rcLed);
            }
            // The outline is drawn after the fill so it lies on the fill's edge.
            using (Pen pen = new Pen(LBColorManager.StepColor(led.LedColor, 30)))
            {
                Gr.DrawEllipse(pen, rcLed);
            }
        }
    }
}
