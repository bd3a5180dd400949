using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// Tells that a recorder connected as a USB drive has been found and its dictations are taken.
  /// </summary>
  public partial class DeviceDetectedDialog : Form
  {
    public DeviceDetectedDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_APP_NAME);
      this.messageLabel.Text = Glossary.GetString(StringResourceIds.IDS_DPM_DEVICE_DETECTED);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
    }
  }
}
