using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using DSS.GUIResourceLib;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// A message with an icon, answered with OK or with Yes/No; Yes/No can also show a description.
  /// </summary>
  public partial class CustomNotificationDialog : Form
  {
    /// <summary>
    /// Buttons the dialog offers.
    /// </summary>
    public enum ButtonStyle
    {
      OK,
      YesNoDetail,
    }

    /// <summary>
    /// CustomNotificationDialog constructor
    /// </summary>
    /// <param name="message">message</param>
    /// <param name="icon">icon beside the message</param>
    /// <param name="style">buttons</param>
    public CustomNotificationDialog(string message, Icon icon, ButtonStyle style)
    {
      InitializeComponent();
      this.Text = Glossary.GetString(StringResourceIds.IDS_APP_NAME);
      this.messageLabel.Text = message;
      this.iconPictureBox.Image = icon?.ToBitmap();
      this.okButton.Text = Glossary.GetString(StringResourceIds.IDS_OK);
      this.yesButton.Text = Glossary.GetString(StringResourceIds.IDS_BTN_YES);
      this.noButton.Text = Glossary.GetString(StringResourceIds.IDS_BTN_NO);
      this.detailButton.Text = Glossary.GetString(StringResourceIds.IDS_DETAIL);

      bool isYesNo = style == ButtonStyle.YesNoDetail;
      this.okButton.Visible = !isYesNo;
      this.yesButton.Visible = isYesNo;
      this.noButton.Visible = isYesNo;
      this.detailButton.Visible = isYesNo;
      this.AcceptButton = isYesNo ? this.yesButton : this.okButton;
      this.CancelButton = isYesNo ? this.noButton : this.okButton;
    }

    /// <summary>
    /// Sets the description shown under Details: the description XML turned into text by the
    /// style sheet, for the given language.
    /// </summary>
    /// <param name="language">language ID passed to the style sheet as "lang"</param>
    /// <param name="descriptionPath">description XML</param>
    /// <param name="xslPath">style sheet</param>
    public void SetDescription(string language, string descriptionPath, string xslPath)
    {
      var xslt = new XslCompiledTransform();
      xslt.Load(xslPath);
      var arguments = new XsltArgumentList();
      arguments.AddParam("lang", string.Empty, language ?? string.Empty);
      using (var writer = new StringWriter())
      {
        using (var reader = XmlReader.Create(descriptionPath))
        {
          xslt.Transform(reader, arguments, writer);
        }
        // The style sheet may write HTML; the text box shows its text.
        string text = Regex.Replace(writer.ToString(), @"<(br|p|/p|li|/div)\b[^>]*>", Environment.NewLine, RegexOptions.IgnoreCase);
        text = Regex.Replace(text, "<[^>]*>", string.Empty);
        this.descriptionTextBox.Text = WebUtility.HtmlDecode(text).Trim();
      }
    }

    private void DetailButton_Click(object sender, EventArgs e)
    {
      // The description opens below the buttons, and closes again on a second click.
      this.descriptionTextBox.Visible = !this.descriptionTextBox.Visible;
      this.ClientSize = new Size(this.ClientSize.Width, this.descriptionTextBox.Visible ? this.descriptionTextBox.Bottom + 12 : this.detailButton.Bottom + 12);
    }
  }
}
