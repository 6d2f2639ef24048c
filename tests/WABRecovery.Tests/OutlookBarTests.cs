/*
 * Exercises OutlookBar's hit-testing, layout and painting through a subclass that calls the
 * protected OnMouseClick and OnPaint directly, so no real input or visible window is needed. Two
 * stacked buttons are added, the second one disabled. Clicks at set heights check that only the
 * enabled button raises ButtonClicked, and pixels painted into a bitmap show which button is drawn
 * as selected.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OutlookStyleControls;
using Xunit;

namespace WABRecovery.Tests
{
    public class OutlookBarTests
    {
        /// <summary>
        /// Lets the test click the bar and paint it into a bitmap.
        /// </summary>
        private class TestBar : OutlookBar
        {
            public void ClickAt(int y)
            {
                // A single left click at x 10; only y varies between calls.
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0));
            }

            public Bitmap PaintToBitmap()
            {
                Bitmap bmpBar = new Bitmap(Width, Height);
                using (Graphics objGraphics = Graphics.FromImage(bmpBar))
                {
                    // Paints the whole client area into the bitmap's Graphics instead of the
                    // screen.
                    OnPaint(new PaintEventArgs(objGraphics, ClientRectangle));
                }
                return bmpBar;
            }
        }

        [Fact]
        public void ClickSelectsAndReportsOnlyAnEnabledButton()
        {
            TestBar objBar = new TestBar();
            objBar.Size = new Size(100, 60);
            // Both gradient ends get the same colour, so every pixel of a button has one exact
            // colour to compare.
            objBar.GradientButtonNormalLight = objBar.GradientButtonNormalDark = Color.Blue;
            objBar.GradientButtonSelectedLight = objBar.GradientButtonSelectedDark = Color.Red;
            OutlookBarButton objEnabled = new OutlookBarButton();
            OutlookBarButton objDisabled = new OutlookBarButton();
            objDisabled.Enabled = false;
            objBar.Buttons.Add(objEnabled);
            objBar.Buttons.Add(objDisabled);
            List<OutlookBarButton> lstClicked = new List<OutlookBarButton>();
            objBar.ButtonClicked += objButton => lstClicked.Add(objButton);

            // With 30-pixel buttons stacked from the top, y 45 hits the disabled button and y 15
            // the enabled one.
            objBar.ClickAt(45);
            objBar.ClickAt(15);

            Assert.Equal(new[] { objEnabled }, lstClicked);
            Assert.Equal(30, objEnabled.Height);
            // Buttons span the 100-pixel bar less 2 pixels.
            Assert.Equal(98, objDisabled.Width);
            using (Bitmap bmpBar = objBar.PaintToBitmap())
            {
                // Red marks the clicked enabled button as selected; blue shows that the click on
                // the disabled button selected nothing.
                Assert.Equal(Color.Red.ToArgb(), bmpBar.GetPixel(50, 15).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bmpBar.GetPixel(50, 45).ToArgb());
            }
        }
    }
}
