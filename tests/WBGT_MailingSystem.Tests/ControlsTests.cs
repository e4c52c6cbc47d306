// LED とラウンドボタンのライブラリ: 点滅、くぼみエディタ、色の明暗、角度
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElviVel.UserControls.Buttons;
using RenvoMex.IndustrialCtrls.Leds;
using RenvoMex.IndustrialCtrls.Utils;
using Xunit;

namespace WBGT_MailingSystem.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Renders the control off screen with DrawToBitmap and returns the middle pixel. Example:
        /// a 17 × 16 control is read at (8, 8).
        /// </summary>
        static Color Center(Control control)
        {
            using (Bitmap bmp = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bmp, new Rectangle(0, 0, control.Width, control.Height));
                return bmp.GetPixel(control.Width / 2, control.Height / 2);
            }
        }

        [Fact]
        public void LedBlinksBetweenItsColorAndADarkerShadeOnItsInterval()
        {
            Form form = new Form();
            // The 12 × 12 led sits at X 2.5–14.5 and Y 2–14 with no label, so pixel (8, 8) falls
            // inside the fill, clear of the outline.
            LBLed led = new LBLed { Size = new Size(17, 16), LedSize = new SizeF(12F, 12F), LedColor = Color.Red, BlinkInterval = 100 };
            form.Controls.Add(led);
            form.Show();
            Color dark = LBColorManager.StepColor(Color.Red, 40);
            // A new led is Off, so the centre shows the darker shade.
            Assert.Equal(dark.ToArgb(), Center(led).ToArgb());               // 消灯

            led.State = LBLed.LedState.Blink;
            // Switching to Blink starts the phase lit, so the first repaint is red before any
            // tick.
            Assert.Equal(Color.Red.ToArgb(), Center(led).ToArgb());
            // With a 100 ms interval, the 1000 bound passed to Pump leaves room for several ticks,
            // so both phases must appear.
            Assert.True(TestEnv.Pump(() => Center(led).ToArgb() == dark.ToArgb(), 1000));
            Assert.True(TestEnv.Pump(() => Center(led).ToArgb() == Color.Red.ToArgb(), 1000));

            led.State = LBLed.LedState.On;
            // Waits three intervals after switching to On; the timer is stopped, so the colour
            // must stay red.
            TestEnv.Pump(() => false, 300);
            Assert.Equal(Color.Red.ToArgb(), Center(led).ToArgb());
            form.Close();
        }

        // ドロップダウンで深さ 7 を選ぶ編集サービス
        class PickService : IServiceProvider, IWindowsFormsEditorService
        {
            public bool bClosed;
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            /// <summary>
            /// Stands in for the user picking row 7. The change fires
            /// RecessEditorControl.OnSelectedIndexChanged, which stores 7 and calls CloseDropDown.
            /// </summary>
            public void DropDownControl(Control control) { ((ListBox)control).SelectedIndex = 7; }
            public void CloseDropDown() { bClosed = true; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        [Fact]
        public void RecessEditorReturnsTheDepthPickedInItsDropDown()
        {
            // Depth 3 differs from the picked 7. The list only commits an index that differs from
            // the current recess, so an equal value would leave bClosed false.
            RoundButton button = new RoundButton { RecessDepth = 3 };
            PropertyGrid grid = new PropertyGrid { SelectedObject = button };
            PropertyDescriptor property = TypeDescriptor.GetProperties(button)["RecessDepth"];
            UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
            Assert.IsType<RecessEditor>(editor);

            // Walks up to the grid's root and then searches down, so the RecessDepth entry is
            // found whatever item is selected.
            GridItem item = grid.SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            ITypeDescriptorContext context = (ITypeDescriptorContext)FindItem(item, "RecessDepth");
            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));
            PickService service = new PickService();
            Assert.Equal(7, editor.EditValue(context, service, button.RecessDepth));
            Assert.True(service.bClosed);
        }

        /// <summary>
        /// Depth-first search by label; returns null when no item matches.
        /// </summary>
        static GridItem FindItem(GridItem item, string szLabel)
        {
            if (item.Label == szLabel)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = FindItem(child, szLabel);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void StepColorDarkensKeepsOrLightens()
        {
            Color color = Color.FromArgb(255, 100, 200, 50);
            // Below 100 the step scales each channel: 50 halves 100, 200, 50 to 50, 100, 25. A
            // step of 100 keeps the colour.
            Assert.Equal(Color.FromArgb(255, 50, 100, 25), LBColorManager.StepColor(color, 50));
            Assert.Equal(color, LBColorManager.StepColor(color, 100));
            // Above 100 it moves toward white: 100 + (255 - 100) × 0.5 = 177.5, truncated to 177.
            // A negative step gives black.
            Assert.Equal(Color.FromArgb(255, 177, 227, 152), LBColorManager.StepColor(color, 150));
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), LBColorManager.StepColor(color, -20));
            Assert.Equal((float)Math.PI, LBMath.GetRadian(180F));
        }
    }
}
