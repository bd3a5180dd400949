using System;
using System.Windows.Forms;
using DSS.GUIResourceLib;
using OptionManagement;

namespace DSS.CommonGUILib
{
  /// <summary>
  /// Asks for the password a dictation is encrypted with, entered twice.
  /// </summary>
  public partial class EncryptionPasswordDialog : Form
  {
    public EncryptionPasswordDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_ENCRYPTION);
      this.messageLabel.Text = Glossary.GetString(StringResourceIds.IDS_ENCRYPT_PASSWORD);
      this.confirmLabel.Text = Glossary.GetString(StringResourceIds.IDS_ENCRYPT_CONFIRM);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
      this.cancelButton.Text = Glossary.GetString(StringResourceIds.IDS_CANCEL);
    }

    /// <summary>
    /// Name of the file the password is for.
    /// </summary>
    public string FileName
    {
      get { return this.fileNameLabel.Text; }
      set { this.fileNameLabel.Text = value; }
    }

    /// <summary>
    /// The password entered.
    /// </summary>
    public string Password
    {
      get { return this.passwordTextBox.Text; }
    }

    /// <summary>
    /// Encryption format to use; the file's own when the dialog offers no choice.
    /// </summary>
    public virtual EncryptionFormatType EncryptionFormat
    {
      get { return EncryptionFormatType.None; }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      // Both entries must be the same and not empty before the password is taken.
      if (this.passwordTextBox.Text.Length == 0 || this.passwordTextBox.Text != this.confirmTextBox.Text)
      {
        MessageBox.Show(this, Glossary.GetString(StringResourceIds.IDS_ENCRYPT_PASSWORD_ERROR), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        this.confirmTextBox.Text = string.Empty;
        return;
      }
      this.DialogResult = DialogResult.OK;
    }
  }
}
