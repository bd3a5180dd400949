using System;
using System.Drawing;
using System.Windows.Forms;
using DSS.GUIResourceLib;

namespace DSS.CommonGUILib
{
    /// <summary>
    /// Shows the progress of a file transfer: an animation, the file being copied and where to,
    /// a progress bar, the size left and a Cancel button. Cancel sets ProgressCancel and closes
    /// the dialog; the owner reads ProgressCancel in its FormClosing handler.
    /// </summary>
    public partial class ProgressDialog : Form
    {
        public ProgressDialog()
        {
            InitializeComponent();

            this.fromCaptionLabel.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_PROGRESS_FROM_FILE);
            this.toCaptionLabel.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_PROGRESS_TO_FILE);
            this.remainingCaptionLabel.Text = Glossary.GetStringTrimAccesskey(StringResourceIds.PROGRESS_REMAINING);
            this.cancelButton.Text = Glossary.GetString(StringResourceIds.IDS_CANCEL);
        }

        /// <summary>
        /// True once the user pressed Cancel.
        /// </summary>
        public bool ProgressCancel { get; set; }

        public Image Animation
        {
            get { return this.animationPictureBox.Image; }
            set { this.animationPictureBox.Image = value; }
        }

        /// <summary>
        /// Percent done; values outside 0-100 are clamped.
        /// </summary>
        public int ProgressBarProperty
        {
            get { return this.progressBar.Value; }
            set { this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, value)); }
        }

        public string FromLabelproperty
        {
            get { return this.fromLabel.Text; }
            set { this.fromLabel.Text = value; }
        }

        public string ToLabelProperty
        {
            get { return this.toLabel.Text; }
            set { this.toLabel.Text = value; }
        }

        public string RemainingLabelProperty
        {
            get { return this.remainingLabel.Text; }
            set { this.remainingLabel.Text = value; }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.ProgressCancel = true;
            this.Close();
        }
    }
}
