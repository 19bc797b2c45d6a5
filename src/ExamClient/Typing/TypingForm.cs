/*
 * Hosts a TypingCode control in a fixed dialog, with speed, accuracy and time labels and a help
 * link. The form's properties forward straight to the control, so callers set the test text, font
 * and time before showing the form. On Load the control displays its content, and each
 * TypingInfoEvent from the control refreshes the three labels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ExamClient.Typing
{
    public class TypingForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private TypingCode typingCode;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelRate;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.LinkLabel linkLabelHelp;

        public TypingForm()
        {
            this.InitializeComponent();
        }

        #region Form 自定义属性

        /// <summary>
        /// 输出测试文本
        /// </summary>
        public string TestContent
        {
            // Write-only, like dFontName: the value goes straight into the control and cannot be
            // read back through the form.
            set { this.typingCode.TestContent = value; }
        }

        /// <summary>
        /// 输出效果
        /// </summary>
        public string TypingContent
        {
            get { return this.typingCode.TypingContent; }
            set { this.typingCode.TypingContent = value; }
        }

        /// <summary>
        /// 输出倒计时秒
        /// </summary>
        public int SecondCount
        {
            // SecondCount and Second both forward to the control, and the form keeps no copy, so a
            // read always reflects the control's current state.
            get { return this.typingCode.SecondCount; }
            set { this.typingCode.SecondCount = value; }
        }

        /// <summary>
        /// 输出秒
        /// </summary>
        public int Second
        {
            get { return this.typingCode.Second; }
            set { this.typingCode.Second = value; }
        }

        /// <summary>
        /// 输入取回准确率
        /// </summary>
        public int Rate
        {
            get { return this.typingCode.Rate; }
            set { this.typingCode.Rate = value; }
        }

        /// <summary>
        /// 输入获取速度
        /// </summary>
        public int Speed
        {
            get { return this.typingCode.Speed; }
            set { this.typingCode.Speed = value; }
        }

        public string dFontName
        {
            set { this.typingCode.dFontName = value; }
        }

        /// <summary>
        /// For example, rate 95, speed 40 and time 120 give 正确率：95%, 速度：40 字/分 and 用时：120 秒.
        /// </summary>
        private void UpdateTypingResult(int passRate, int typingSpeed, int interveneTime)
        {
            this.labelRate.Text = "正确率：" + passRate + "%";
            this.labelSpeed.Text = "速度：" + typingSpeed + " 字/分";
            this.labelTime.Text = "用时：" + interveneTime + " 秒";
        }

        #endregion

        #region 事件

        private void TypingForm_Load(object sender, EventArgs e)
        {
            // The content is shown at Load rather than in the constructor, so text set through
            // TestContent after construction is already in place.
            this.typingCode.ShowTypingContent();
        }

        private void typingCode_TypingInfoEvent(int typed, int errors, int seconds, int speed)
        {
            // Accuracy is read from the control's Rate property, while speed and time come from
            // the event; the typed and error counts are not used.
            this.UpdateTypingResult(this.typingCode.Rate, speed, seconds);
        }

        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show("鼠标移到文字上后照灰色文字输入，输入的文字以蓝色显示，退格删去最后一个字，但已计的对错不变。\r\n"
                + "时间到或输满全文时结束：速度为每分钟输对的字数，正确率为输对的字占所输字数的百分比。", "帮助");
        }

        #endregion

        /// <summary>
        /// The overridden Dispose releases the components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components can be null, so it is checked before disposing; base.Dispose then
            // releases the form and its child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.typingCode = new TypingCode();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelRate = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            this.typingCode.Location = new System.Drawing.Point(12, 12);
            this.typingCode.Name = "typingCode";
            this.typingCode.Size = new System.Drawing.Size(576, 260);
            this.typingCode.TypingInfoEvent += new TypingInfoEventHandler(this.typingCode_TypingInfoEvent);
            this.labelSpeed.Location = new System.Drawing.Point(12, 285);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(180, 23);
            this.labelSpeed.Text = "速度：";
            this.labelRate.Location = new System.Drawing.Point(200, 285);
            this.labelRate.Name = "labelRate";
            this.labelRate.Size = new System.Drawing.Size(180, 23);
            this.labelRate.Text = "正确率：";
            this.labelTime.Location = new System.Drawing.Point(388, 285);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(180, 23);
            this.labelTime.Text = "用时：";
            this.linkLabelHelp.Location = new System.Drawing.Point(12, 315);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Size = new System.Drawing.Size(100, 23);
            this.linkLabelHelp.Text = "帮助";
            this.linkLabelHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelHelp_LinkClicked);
            this.ClientSize = new System.Drawing.Size(600, 350);
            this.Controls.Add(this.typingCode);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.labelRate);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.linkLabelHelp);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TypingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "打字测试";
            this.Load += new EventHandler(this.TypingForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
