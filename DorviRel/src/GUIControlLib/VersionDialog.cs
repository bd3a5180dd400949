using System;
using System.Reflection;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Shows the application's name and version.
  /// </summary>
  public partial class VersionDialog : Form
  {
    /// <summary>
    /// VersionDialog constructor
    /// </summary>
    /// <param name="isStaging">true when the application works with the staging cloud</param>
    public VersionDialog(bool isStaging)
    {
      InitializeComponent();
      this.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_VERSION);
      this.appNameLabel.Text = Glossary.GetString(StringResourceIds.IDS_APP_NAME);
      Version version = Assembly.GetEntryAssembly()?.GetName().Version ?? typeof(VersionDialog).Assembly.GetName().Version;
      // The staging build is marked so that it is not taken for the released one.
      this.versionLabel.Text = version.ToString() + (isStaging ? " (STG)" : string.Empty);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }
  }
}
