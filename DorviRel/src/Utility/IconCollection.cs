/*
 * Holds one process-wide set of icons loaded from resources: a success icon, an error icon and
 * sixteen animation frames. GetInstance creates the set on its first call and returns the same
 * object afterwards, and the private constructor does all the loading. Dispose hands each icon to
 * IconLoader.SafeDestroyIcon, nulls the two single icons and empties the frame list. Nothing here
 * resets _instance, so later GetInstance calls return the emptied object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Runtime.InteropServices;

namespace DorviRel.Utility
{
    public class IconCollection : IDisposable
    {
        private Icon _successIcon;
        private Icon _errorIcon;
        private bool disposedValue;
        private static IconCollection _instance;

        public Icon SuccessIcon
        {
            get => _successIcon;
        }
        public Icon ErrorIcon
        {
            get => _errorIcon;
        }
        public List<Icon> AnimIcon
        {
            get => _animIcon;
        }
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);


        public static IconCollection GetInstance()
        {
            if (_instance == null)
            {
                _instance = new IconCollection();
            }
            return _instance;
        }

        private List<Icon> _animIcon = new List<Icon>();

        private IconCollection()
        {
            _successIcon = IconLoader.LoadIconFromResource("ODMSCDAp");
            _errorIcon = IconLoader.LoadIconFromResource("Upload_Error");
            // Frames are added in array order, so AnimIcon[0] is Ani_01 and AnimIcon[15] is
            // Ani_16; reordering entries changes the animation sequence.
            string[] iconNames = { "Ani_01", "Ani_02", "Ani_03", "Ani_04", "Ani_05", "Ani_06", "Ani_07", "Ani_08", "Ani_09", "Ani_10", "Ani_11", "Ani_12", "Ani_13", "Ani_14", "Ani_15", "Ani_16",};
            foreach (string name in iconNames)
            {
                _animIcon.Add(IconLoader.LoadIconFromResource(name));
            }
        }

        /// <summary>Release managed and unmanaged resources</summary>
        public void Dispose()
        {
            IconLoader.SafeDestroyIcon(_successIcon);
            IconLoader.SafeDestroyIcon(_errorIcon);

            foreach (Icon icon in _animIcon)
            {
                IconLoader.SafeDestroyIcon(icon);
            }
            _successIcon = null;
            _errorIcon = null;
            _animIcon.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Dispose();
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// The explicit interface path goes through Dispose(bool), which runs the public Dispose
        /// once and then sets disposedValue; calling the public Dispose directly skips that flag.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
