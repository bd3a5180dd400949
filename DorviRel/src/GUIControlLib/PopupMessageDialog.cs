using System;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// A modeless message that can close itself after a while.
  /// </summary>
  public partial class PopupMessageDialog : Form
  {
    public PopupMessageDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_APP_NAME);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
    }

    /// <summary>
    /// Sets the message shown.
    /// </summary>
    /// <param name="message">message</param>
    public void SetMessageText(string message)
    {
      this.messageLabel.Text = message;
    }

    /// <summary>
    /// Closes the dialog by itself once the interval has passed.
    /// </summary>
    /// <param name="interval">milliseconds until it closes</param>
    public void SetCloseTimerInterval(int interval)
    {
      this.closeTimer.Interval = interval;
      this.closeTimer.Start();
    }

    private void CloseTimer_Tick(object sender, EventArgs e)
    {
      this.closeTimer.Stop();
      this.Close();
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }
  }
}
