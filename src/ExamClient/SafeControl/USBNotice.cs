/*
 * A fixed-size, always-on-top dialog centred on the screen. It shows a warning icon and a message
 * that removable storage or a shared device must be removed before the exam continues. Its button
 * closes it, and its key handler marks Alt+F4 as handled. SafeControlThread shows it modally and
 * disposes it afterwards.
 */
namespace ExamClient.SafeControl
{
    using DevComponents.DotNetBar;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class USBNotice : OfficeForm
    {
        private System.ComponentModel.IContainer components;
        private Label messageLabel;
        private ButtonX closeButton;
        private StyleManager styleManager;
        private LabelX titleLabel;
        private PictureBox iconPictureBox;

        public USBNotice()
        {
            this.InitializeComponent();
        }

        private void USBNotice_Load(object sender, EventArgs e)
        {
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void USBNotice_KeyDown(object sender, KeyEventArgs e)
        {
            // With Alt held, F4 is marked handled. KeyPreview, set in InitializeComponent, lets
            // the form see keys before its controls do.
            if ((e.KeyCode == Keys.F4) && ((Control.ModifierKeys & Keys.Alt) != Keys.None))
            {
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the StyleManager, so disposing components here disposes that as
            // well.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.messageLabel = new Label();
            this.closeButton = new ButtonX();
            this.styleManager = new StyleManager(this.components);
            this.titleLabel = new LabelX();
            this.iconPictureBox = new PictureBox();
            ((ISupportInitialize)this.iconPictureBox).BeginInit();
            this.SuspendLayout();
            this.iconPictureBox.Location = new Point(20, 20);
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.Size = new Size(48, 48);
            this.iconPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.iconPictureBox.Image = SystemIcons.Warning.ToBitmap();
            this.iconPictureBox.TabStop = false;
            this.titleLabel.Location = new Point(80, 20);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(260, 23);
            this.titleLabel.Text = "安全提示";
            this.messageLabel.Location = new Point(80, 50);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(260, 40);
            this.messageLabel.Text = "检测到移动存储或共享设备，请移除后继续考试！";
            this.closeButton.AccessibleRole = AccessibleRole.PushButton;
            this.closeButton.Location = new Point(140, 100);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(80, 28);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "确定";
            this.closeButton.Click += new EventHandler(this.CloseButton_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 140);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "USBNotice";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.TopMost = true;
            this.Load += new EventHandler(this.USBNotice_Load);
            this.KeyDown += new KeyEventHandler(this.USBNotice_KeyDown);
            ((ISupportInitialize)this.iconPictureBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
