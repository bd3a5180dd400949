using System;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Tells the author that the edited dictation is finished; closing it lets the caller send it.
  /// </summary>
  public partial class AuthorEndDialog : Form
  {
    public AuthorEndDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_APP_NAME);
      this.messageLabel.Text = Glossary.GetString(StringResourceIds.IDS_REVIEW_WAS_FINISHED);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }
  }
}
