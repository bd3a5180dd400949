using DSS.GUIResourceLib;

namespace DSS.CommonGUILib
{
  /// <summary>
  /// The password dialog for DSS Pro files, which are encrypted with the high format.
  /// </summary>
  public class EncryptionProPasswordDialog : EncryptionPasswordDialog
  {
    public EncryptionProPasswordDialog()
    {
      this.Text = Glossary.GetString(StringResourceIds.IDS_ENCRYPTION) + " - " + Glossary.GetString(StringResourceIds.IDS_ENCRYPTION_FORMAT_HIGH);
    }
  }
}
