namespace DorviRel
{
  partial class HideForm
  {
    /// <summary>
    /// 必要なデザイナー変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        // Mono's NotifyIcon(IContainer) does not add the icon to the container, so it is released here.
        notifyIcon.Dispose();
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Windows フォーム デザイナーで生成されたコード

    /// <summary>
    /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディターで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
      this.popupMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.loginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.uploadToCloudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorForMail = new System.Windows.Forms.ToolStripSeparator();
      this.autoEmailReceiptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.manualEmailReceiptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorForMail2 = new System.Windows.Forms.ToolStripSeparator();
      this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.legalNoticestoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.trademarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.thirdPartySoftwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.animTimer = new System.Windows.Forms.Timer(this.components);
      this.dateChangeCheckTimer = new System.Windows.Forms.Timer(this.components);
      this.uploadRetryTimer = new System.Windows.Forms.Timer(this.components);
      this.popupMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // notifyIcon
      // 
      this.notifyIcon.ContextMenuStrip = this.popupMenuStrip;
      this.notifyIcon.Visible = true;
      this.notifyIcon.DoubleClick += new System.EventHandler(this.NotifyIcon_DoubleClick);
      // 
      // popupMenuStrip
      // 
      this.popupMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.popupMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loginToolStripMenuItem,
            this.toolStripSeparator1,
            this.uploadToCloudToolStripMenuItem,
            this.toolStripSeparatorForMail,
            this.autoEmailReceiptToolStripMenuItem,
            this.manualEmailReceiptToolStripMenuItem,
            this.toolStripSeparatorForMail2,
            this.settingsToolStripMenuItem,
            this.toolStripSeparator5,
            this.legalNoticestoolStripMenuItem,
            this.versionToolStripMenuItem,
            this.toolStripSeparator4,
            this.exitToolStripMenuItem});
      this.popupMenuStrip.Name = "PopupMenuStrip";
      this.popupMenuStrip.Size = new System.Drawing.Size(214, 232);
      this.popupMenuStrip.Opened += new System.EventHandler(this.PopupMenuStrip_Opened);
      // 
      // loginToolStripMenuItem
      // 
      this.loginToolStripMenuItem.Name = "loginToolStripMenuItem";
      this.loginToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.loginToolStripMenuItem.Text = "Login";
      this.loginToolStripMenuItem.Click += new System.EventHandler(this.Login_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(210, 6);
      // 
      // uploadToCloudToolStripMenuItem
      // 
      this.uploadToCloudToolStripMenuItem.Name = "uploadToCloudToolStripMenuItem";
      this.uploadToCloudToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.uploadToCloudToolStripMenuItem.Text = "Upload to Cloud…";
      this.uploadToCloudToolStripMenuItem.Click += new System.EventHandler(this.UploadToCloud_Click);
      // 
      // toolStripSeparatorForMail
      // 
      this.toolStripSeparatorForMail.Name = "toolStripSeparatorForMail";
      this.toolStripSeparatorForMail.Size = new System.Drawing.Size(210, 6);
      // 
      // autoEmailReceiptToolStripMenuItem
      // 
      this.autoEmailReceiptToolStripMenuItem.CheckOnClick = true;
      this.autoEmailReceiptToolStripMenuItem.Name = "autoEmailReceiptToolStripMenuItem";
      this.autoEmailReceiptToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.autoEmailReceiptToolStripMenuItem.Text = "Auto Receive E-mail Mode";
      this.autoEmailReceiptToolStripMenuItem.Click += new System.EventHandler(this.AutoEmailReceiptMenu_Click);
      // 
      // manualEmailReceiptToolStripMenuItem
      // 
      this.manualEmailReceiptToolStripMenuItem.Name = "manualEmailReceiptToolStripMenuItem";
      this.manualEmailReceiptToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.manualEmailReceiptToolStripMenuItem.Text = "Receive E-mail Manualy";
      this.manualEmailReceiptToolStripMenuItem.Click += new System.EventHandler(this.ManualEmailReceiptMenu_Click);
      // 
      // toolStripSeparatorForMail2
      // 
      this.toolStripSeparatorForMail2.Name = "toolStripSeparatorForMail2";
      this.toolStripSeparatorForMail2.Size = new System.Drawing.Size(210, 6);
      // 
      // settingsToolStripMenuItem
      // 
      this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
      this.settingsToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.settingsToolStripMenuItem.Text = "Settings…";
      this.settingsToolStripMenuItem.Click += new System.EventHandler(this.SettingsTool_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(210, 6);
      // 
      // legalNoticestoolStripMenuItem
      // 
      this.legalNoticestoolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trademarksToolStripMenuItem,
            this.toolStripSeparator3,
            this.thirdPartySoftwareToolStripMenuItem});
      this.legalNoticestoolStripMenuItem.Name = "legalNoticestoolStripMenuItem";
      this.legalNoticestoolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.legalNoticestoolStripMenuItem.Text = "Legal Notices";
      // 
      // trademarksToolStripMenuItem
      // 
      this.trademarksToolStripMenuItem.Name = "trademarksToolStripMenuItem";
      this.trademarksToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.trademarksToolStripMenuItem.Text = "Trademarks";
      this.trademarksToolStripMenuItem.Click += new System.EventHandler(this.Trademarks_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
      // 
      // thirdPartySoftwareToolStripMenuItem
      // 
      this.thirdPartySoftwareToolStripMenuItem.Name = "thirdPartySoftwareToolStripMenuItem";
      this.thirdPartySoftwareToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.thirdPartySoftwareToolStripMenuItem.Text = "Third Party Software";
      this.thirdPartySoftwareToolStripMenuItem.Click += new System.EventHandler(this.ThirdPartySoftware_Click);
      // 
      // versionToolStripMenuItem
      // 
      this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
      this.versionToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.versionToolStripMenuItem.Text = "Version";
      this.versionToolStripMenuItem.Click += new System.EventHandler(this.Version_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(210, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.Exit_Click);
      // 
      // animTimer
      // 
      this.animTimer.Tick += new System.EventHandler(this.animTimer_Tick);
      // 
      // dateChangeCheckTimer
      // 
      this.dateChangeCheckTimer.Interval = 300000;
      this.dateChangeCheckTimer.Tick += new System.EventHandler(this.DateChangeCheckTimer_Tick);
      // 
      // uploadRetryTimer
      // 
      this.uploadRetryTimer.Interval = 600000;
      this.uploadRetryTimer.Tick += new System.EventHandler(this.UploadRetryTimer_Tick);
      // 
      // HideForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(195, 49);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HideForm";
      this.Opacity = 0D;
      this.ShowInTaskbar = false;
      this.Text = "DORVETRO Cloud Desktop App";
      this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
      this.Load += new System.EventHandler(this.Form_Load);
      this.popupMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion


    /// <summary>
    /// アプリケーションをシステムトレイに配置するために使用します。
    /// </summary>
    private System.Windows.Forms.NotifyIcon notifyIcon;

    /// <summary>
    /// アプリケーションのポップアップメニューで使用します。
    /// </summary>
    private System.Windows.Forms.ContextMenuStrip popupMenuStrip;

    /// <summary>
    /// ログインメニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem loginToolStripMenuItem;

    /// <summary>
    /// トレイ最初のメニューのセパレータです。
    /// </summary>
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

    /// <summary>
    /// アップロードメニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem uploadToCloudToolStripMenuItem;

    /// <summary>
    /// 設定メニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;

    /// <summary>
    /// メール区切り用のセパレータです。
    /// </summary>
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorForMail2;

    /// <summary>
    /// 法的通知メニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem legalNoticestoolStripMenuItem;

    /// <summary>
    /// 法的通知子のメニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem trademarksToolStripMenuItem;

    /// <summary>
    /// 法的通知子メニューのセパレータです。
    /// </summary>
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

    /// <summary>
    /// サードパーティソフトウエア情報メニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem thirdPartySoftwareToolStripMenuItem;

    /// <summary>
    /// バージョンメニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;

    /// <summary>
    /// トレイ最後のメニューのセパレータです。
    /// </summary>
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

    /// <summary>
    /// 終了メニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;

    /// <summary>
    /// システムトレイアニメーション用タイマーです。
    /// </summary>
    private System.Windows.Forms.Timer animTimer;

    /// <summary>
    /// 日付変更監視タイマーです。
    /// </summary>
    private System.Windows.Forms.Timer dateChangeCheckTimer;

    /// <summary>
    /// アップロードリトライタイマーです。
    /// </summary>
    private System.Windows.Forms.Timer uploadRetryTimer;

    /// <summary>
    /// ツールメニューの区切り線
    /// </summary>
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;

    /// <summary>
    /// 自動受信のメニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem autoEmailReceiptToolStripMenuItem;

    /// <summary>
    /// 手動受信メニューです。
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem manualEmailReceiptToolStripMenuItem;

    /// <summary>
    /// メールメニューの前のセパレータです。
    /// </summary>
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorForMail;
  }
}
