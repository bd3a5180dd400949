using System.Windows.Forms;

namespace DSS.CommonGUILib
{
    /// <summary>
    /// Shows a modal dialog in front of an owner window, as Form.ShowDialog(IWin32Window) does.
    /// </summary>
    public delegate DialogResult ShowDialogMethod(IWin32Window owner);
}
