using System.Drawing;
using System.Windows.Forms;

namespace DSS.GUIControlLib
{
    /// <summary>
    /// Where windows can be shown on the connected screens.
    /// </summary>
    public static class ScreenInformation
    {
        /// <summary>
        /// Gets the rectangle that holds every screen (the virtual screen).
        /// </summary>
        /// <param name="rect">the virtual screen's bounds</param>
        public static void GetVisibleShowRectangle(ref Rectangle rect)
        {
            rect = SystemInformation.VirtualScreen;
        }

        /// <summary>
        /// Moves a window so that it lies inside the working area of the screen it is on (or of
        /// the nearest screen), shrinking it where the working area is smaller.
        /// </summary>
        /// <param name="target">wanted position</param>
        /// <param name="size">wanted size</param>
        /// <param name="outPoint">position to use</param>
        /// <param name="outSize">size to use</param>
        public static void AjustVisibleShowPosition(Point target, Size size, ref Point outPoint, ref Size outSize)
        {
            Rectangle area = Screen.FromRectangle(new Rectangle(target, size)).WorkingArea;
            int width = System.Math.Min(size.Width, area.Width);
            int height = System.Math.Min(size.Height, area.Height);
            int x = System.Math.Max(area.Left, System.Math.Min(target.X, area.Right - width));
            int y = System.Math.Max(area.Top, System.Math.Min(target.Y, area.Bottom - height));
            outPoint = new Point(x, y);
            outSize = new Size(width, height);
        }
    }
}
