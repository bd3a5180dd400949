using System.Drawing;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// A short text shown in a chosen font size, e.g. the date and time set on a recorder.
  /// </summary>
  public partial class PopupDialog : Form
  {
    public PopupDialog()
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_SYSCHRONIZE_DATE_TIME);
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
    }

    /// <summary>
    /// Sets the text and its font.
    /// </summary>
    /// <param name="text">text shown</param>
    /// <param name="size">font size in points</param>
    /// <param name="bold">true for a bold font</param>
    public void SetText(string text, float size, bool bold)
    {
      this.textLabel.Font = new Font(this.textLabel.Font.FontFamily, size, bold ? FontStyle.Bold : FontStyle.Regular);
      this.textLabel.Text = text;
    }
  }
}
