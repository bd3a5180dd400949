using DSS.DictationLib;
using DSS.DictationXMLLib;

namespace TCWLib
{
  /// <summary>
  /// Keeps what the editors change about a dictation.
  /// </summary>
  public static class TCWUserSettingManager
  {
    /// <summary>
    /// Writes the dictation's properties (its password among them) to its manage file.
    /// </summary>
    public static void UpdateManageFile(DictationReference dictation)
    {
      DictationXML manageFile = new DictationXML(dictation.FilePath);
      manageFile.Lock();
      try
      {
        manageFile.LoadFromManageFile();
        manageFile.SaveAll(dictation);
      }
      finally
      {
        manageFile.Unlock();
      }
    }
  }
}
