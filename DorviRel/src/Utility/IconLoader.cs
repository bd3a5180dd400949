/*
 * Loads bitmaps from the application's resources and turns them into icons through native icon
 * handles. A helper frees such a handle with the Win32 DestroyIcon call.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using DorviRel.Properties;


namespace DorviRel.Utility
{
    public static class IconLoader
    {
        /// <summary>
        /// Releases handles made by Bitmap.GetHicon, because Icon.FromHandle does not take
        /// ownership of the handle it wraps.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// アイコン取得
        /// </summary>
        /// <param name="name">Resources名</param>
        /// <returns>取得したアイコン</returns>
        public static Icon LoadIconFromResource(string name)
        {
            Bitmap bmp = (Bitmap)Resources.ResourceManager.GetObject(name, Resources.Culture);
            // A missing resource makes GetObject return null, so GetHicon then throws
            // NullReferenceException.
            return Icon.FromHandle(bmp.GetHicon());
        }

        /// <summary>
        /// アイコン取得(透過色指定あり)
        /// </summary>
        /// <param name="name">Resources名</param>
        /// <param name="clr">透過色</param>
        /// <returns>取得したアイコン</returns>
        public static Icon LoadIconFromResource(string name, Color clr)
        {
            Bitmap bmp = (Bitmap)Resources.ResourceManager.GetObject(name, Resources.Culture);
            // Changes this Bitmap in place so pixels of the given color become transparent before
            // the handle is made.
            bmp.MakeTransparent(clr);
            return Icon.FromHandle(bmp.GetHicon());
        }

        public static void SafeDestroyIcon(Icon icon)
        {
            // Skips null icons and zero handles. Once DestroyIcon runs, the handle is invalid, so
            // the Icon must not be used again.
            if (icon != null && icon.Handle != IntPtr.Zero)
            {
                DestroyIcon(icon.Handle);
            }
        }
    }
}
