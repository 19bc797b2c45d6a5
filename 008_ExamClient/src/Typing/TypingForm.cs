using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ExamClient.Typing
{
    /// <summary>
    /// Window for the typing test. Test text, countdown, accuracy and speed are passed in and read
    /// out through properties.
    /// </summary>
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
        }

        #region Form 自定义属性

        /// <summary>
        /// 输出测试文本
        /// </summary>
        public string TestContent
        {
            // TestContent can only be set, so the test text is input only.
            set { }
        }

        /// <summary>
        /// 输出效果
        /// </summary>
        public string TypingContent
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// 输出倒计时秒
        /// </summary>
        public int SecondCount
        {
            // SecondCount is the countdown in seconds, and Second is the elapsed time in seconds.
            // The two are kept separately.
            get { return 0; }
            set { }
        }

        /// <summary>
        /// 输出秒
        /// </summary>
        public int Second
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// 输入取回准确率
        /// </summary>
        public int Rate
        {
            // Rate and Speed are whole numbers, so any fractional accuracy or speed is lost when
            // stored.
            get { return 0; }
            set { }
        }

        /// <summary>
        /// 输入获取速度
        /// </summary>
        public int Speed
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Only a setter is exposed, so the font name can be changed but not read back.
        /// </summary>
        public string dFontName
        {
            set { }
        }

        /// <summary>
        /// Takes the pass rate, the typing speed and the intervene time together, so the three
        /// result labels are updated at once.
        /// </summary>
        private void UpdateTypingResult(int passRate, int typingSpeed, int interveneTime)
        {
        }

        #endregion

        #region 事件

        private void TypingForm_Load(object sender, EventArgs e)
        {
        }

        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// The overridden Dispose is where the components container would be released along with
        /// the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion

    }
}
