using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.CommonGUILib
{
  /// <summary>
  /// Asks for the password of an encrypted dictation.
  /// </summary>
  public partial class DecryptDialog : Form
  {
    public DecryptDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_MENU_DECRYPT);
      this.messageLabel.Text = Glossary.GetString(StringResourceIds.IDS_REQUEST_ENCRYPT_PASSWORD);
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
    public string inputPassword
    {
      get { return this.passwordTextBox.Text; }
    }

    /// <summary>
    /// Clears the password after a wrong one, so it can be entered again.
    /// </summary>
    public void TextCrear()
    {
      this.passwordTextBox.Text = string.Empty;
      this.passwordTextBox.Focus();
    }
  }
}
