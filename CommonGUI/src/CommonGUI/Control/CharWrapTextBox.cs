using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommonGUI.Control
{
    /// <summary>
    /// Multi-line text box whose edit control breaks lines at any character instead of at word
    /// boundaries.
    /// </summary>
    public class CharWrapTextBox : System.Windows.Forms.TextBox
    {
        #region Private member functions
        const int EM_SETWORDBREAKPROC = 0x000000D0;

        private delegate int EditWordBreakProc(
            IntPtr lpch,        // pointer to current text buffer
            [In] int ichCurrent,        // index to current character
            [In] int cch,       // number of characters in buffer
            [In] int code       // action code
            );
        /// <summary>
        /// Kept in a static field so the delegate passed to native code is never garbage-collected
        /// while the control still calls it.
        /// </summary>
        static private EditWordBreakProc _func = new EditWordBreakProc(MyEditWordBreakProc);

        [DllImport("User32.dll", EntryPoint = "SendMessageW")]
        static extern IntPtr SendMessageW(
            IntPtr hWndControl,
            int msgId,
            IntPtr wParam,
            EditWordBreakProc lParam
            );

        static private int MyEditWordBreakProc(IntPtr lpch, int ichCurrent, int cch, int code)
        {
            // Returning the current index for every action code makes each character position a
            // valid break point.
            return ichCurrent;
        }

        private void SetNoWordWrap()
        {
            // Only a Win32 edit control takes a word-break procedure; elsewhere (Mono) the text
            // box keeps its own wrapping.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            // Reading Handle creates the window if needed, so the break procedure is installed on
            // the live edit control.
            SendMessageW(this.Handle, EM_SETWORDBREAKPROC, IntPtr.Zero, _func);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // A recreated native control loses the break procedure, so install it again.
            if (base.Multiline)
                SetNoWordWrap();
        }
        #endregion

        #region Constructor
        public CharWrapTextBox()
        {
        }
        #endregion

        #region Public Property

        public override bool Multiline
        {
            get { return base.Multiline; }
            set
            {
                base.Multiline = value;
                // Reinstalled on every change, since the Multiline setter may let Windows Forms
                // recreate the native control.
                SetNoWordWrap();
            }
        }
        #endregion
    }
}
