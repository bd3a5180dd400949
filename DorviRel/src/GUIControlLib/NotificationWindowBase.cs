using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorviRel;
using DSS.WorkflowLib;
using OptionManagement;

namespace DSS.GUIControlLib
{
  /// <summary>
  /// A small window at the lower right of the screen that announces something (new dictations,
  /// an update) with an icon, a message and optionally a list of dictations; it can close itself.
  /// </summary>
  public abstract partial class NotificationWindowBase : Form
  {
    private readonly UsrWcNotificationWindow windowOption;

    private List<NotifyDictation> dictationList = new List<NotifyDictation>();

    private List<ColumnItem> displayColumn = new List<ColumnItem>();

    /// <summary>
    /// NotificationWindowBase constructor
    /// </summary>
    /// <param name="windowOption">the user's window option, handed back by SaveWindowOption on close</param>
    protected NotificationWindowBase(UsrWcNotificationWindow windowOption)
    {
      InitializeComponent();
      this.windowOption = windowOption;
    }

    /// <summary>
    /// Icon beside the message.
    /// </summary>
    protected Image PictureBoxIconImage
    {
      get { return this.iconPictureBox.Image; }
      set { this.iconPictureBox.Image = value; }
    }

    /// <summary>
    /// True when the message may take several lines instead of being cut at the first.
    /// </summary>
    protected bool labelMessageMultiLine
    {
      get { return !this.messageLabel.AutoEllipsis; }
      set { this.messageLabel.AutoEllipsis = !value; }
    }

    /// <summary>
    /// Dictations listed in the window. Assigning the list redraws it.
    /// </summary>
    public List<NotifyDictation> DictationList
    {
      get { return this.dictationList; }
      set
      {
        this.dictationList = value ?? new List<NotifyDictation>();
        this.ShowDictations();
      }
    }

    /// <summary>
    /// Columns of the dictation list, in order.
    /// </summary>
    public List<ColumnItem> DisplayColumn
    {
      get { return this.displayColumn; }
      set
      {
        this.displayColumn = value ?? new List<ColumnItem>();
        this.dictationListView.Columns.Clear();
        int width = this.displayColumn.Count == 0 ? 0 : (this.dictationListView.ClientSize.Width - 4) / this.displayColumn.Count;
        foreach (ColumnItem column in this.displayColumn)
        {
          this.dictationListView.Columns.Add(this.GetColumnText(column), width);
        }
        this.ShowDictations();
      }
    }

    /// <summary>
    /// Milliseconds after being shown until the window closes by itself; 0 keeps it open.
    /// </summary>
    public int AutoCloseTime { get; set; }

    /// <summary>
    /// Gets a text of the window (defined by the derived class).
    /// </summary>
    /// <param name="id">string id</param>
    /// <returns>the text</returns>
    protected abstract string GetStringDynamically(int id);

    /// <summary>
    /// Gets the message shown in the window.
    /// </summary>
    /// <returns>the message</returns>
    protected abstract string GetLabelMessage();

    /// <summary>
    /// Gets the execution right of the work the window announces; null when it needs none.
    /// </summary>
    /// <returns>the execution right, or null</returns>
    protected virtual ExecuteAuthorize GetAuthorize()
    {
      return null;
    }

    /// <summary>
    /// Stores the window option when the window closes; nothing is stored by default.
    /// </summary>
    /// <param name="windowOption">the window option</param>
    protected virtual void SaveWindowOption(UsrWcNotificationWindow windowOption)
    {
    }

    /// <summary>
    /// Shows or hides the dictation list.
    /// </summary>
    /// <param name="isDisplay">true to show it</param>
    protected void ChangeDisplayDetail(bool isDisplay)
    {
      this.dictationListView.Visible = isDisplay;
      this.ClientSize = new Size(this.ClientSize.Width, isDisplay ? this.dictationListView.Bottom + 12 : this.messageLabel.Bottom + 12);
    }

    /// <summary>
    /// Fills in the texts and places the window at the lower right of the working area.
    /// </summary>
    public void SetDisplayInformation()
    {
      this.Text = this.GetStringDynamically(3000);
      this.messageLabel.Text = this.GetLabelMessage();
      Rectangle area = Screen.PrimaryScreen.WorkingArea;
      this.Location = new Point(area.Right - this.Width, area.Bottom - this.Height);
    }

    /// <summary>
    /// Places the window just above another window; below it when there is no room above.
    /// </summary>
    /// <param name="y">top of the other window</param>
    /// <param name="height">height of the other window</param>
    public void SetDisplayInformation(int y, int height)
    {
      Rectangle area = Screen.PrimaryScreen.WorkingArea;
      int top = y - this.Height;
      if (top < area.Top)
      {
        top = y + height;
      }
      this.Location = new Point(this.Location.X, top);
    }

    private string GetColumnText(ColumnItem column)
    {
      switch (column)
      {
        case ColumnItem.PriorityLevel:
          return this.GetStringDynamically(1109);
        case ColumnItem.FileName:
          return this.GetStringDynamically(1031);
        default:
          return column.ToString();
      }
    }

    private void ShowDictations()
    {
      this.dictationListView.BeginUpdate();
      this.dictationListView.Items.Clear();
      foreach (NotifyDictation dictation in this.dictationList)
      {
        string[] cells = this.displayColumn.Select(c => c == ColumnItem.PriorityLevel ? dictation.Priority : c == ColumnItem.FileName ? dictation.AudioFileName : string.Empty).ToArray();
        if (cells.Length > 0)
        {
          this.dictationListView.Items.Add(new ListViewItem(cells));
        }
      }
      this.dictationListView.EndUpdate();
    }

    private void NotificationWindowBase_Shown(object sender, EventArgs e)
    {
      if (this.AutoCloseTime > 0)
      {
        this.autoCloseTimer.Interval = this.AutoCloseTime;
        this.autoCloseTimer.Start();
      }
    }

    private void AutoCloseTimer_Tick(object sender, EventArgs e)
    {
      this.autoCloseTimer.Stop();
      this.Close();
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void NotificationWindowBase_FormClosed(object sender, FormClosedEventArgs e)
    {
      this.autoCloseTimer.Stop();
      this.SaveWindowOption(this.windowOption);
    }
  }
}
