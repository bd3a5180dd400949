/*
 * Wraps an Outlook select-names dialog. Display sets the caption and mode and shows the dialog,
 * and Recipients then reads the chosen addresses.
 */
namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlookのアドレス帳ダイアログ
    /// </summary>
    internal class OutlookAddressDialog : IOutlookAddressDialog
    {
        private Microsoft.Office.Interop.Outlook.SelectNamesDialog m_dialog;

        public OutlookAddressDialog(Microsoft.Office.Interop.Outlook.SelectNamesDialog dialog)
        {
            m_dialog = dialog;
        }

        /// <summary>
        /// ダイアログで選ばれた宛先
        /// </summary>
        public IOutlookRecipients Recipients
        {
            // Each read builds a new wrapper around the dialog's current recipients.
            get { return new OutlookRecipients(m_dialog.Recipients); }
        }

        /// <summary>
        /// ダイアログを表示する
        /// </summary>
        public void Display(string caption, AddressDialogMode mode)
        {
            m_dialog.Caption = caption;
            // SingleName maps to Outlook's single-name mode; any other mode shows the mail picker.
            m_dialog.SetDefaultDisplayMode(mode == AddressDialogMode.SingleName
                ? Microsoft.Office.Interop.Outlook.OlDefaultSelectNamesDisplayMode.olDefaultSingleName
                : Microsoft.Office.Interop.Outlook.OlDefaultSelectNamesDisplayMode.olDefaultMail);
            m_dialog.Display();
        }
    }
}
