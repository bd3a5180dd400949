using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Tells that the dictations of a recorder have been taken for upload.
  /// </summary>
  public partial class FinishUploadDialog : Form
  {
    public FinishUploadDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_APP_NAME);
      this.mainMessageLabel.Text = Glossary.GetString(StringResourceIds.IDS_UPLOAD_COMPLETED_MAIN_MSG);
      this.subMessageLabel.Text = Glossary.GetString(StringResourceIds.IDS_UPLOAD_COMPLETED_SUB_MSG);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
    }
  }
}
