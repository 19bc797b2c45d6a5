/*
 * A typing-test control. It draws the reference text in gray with the user's typed text in blue on
 * top, both inside a docked picture box. WndProc delivers characters from WM_CHAR and from
 * committed IME strings to InputChar, which compares each one with the reference character at the
 * same position. ShowTypingContent resets the counters and starts a one-second timer. Timer_Tick
 * ends the test on timeout or when the input reaches the reference length, works out speed and
 * rate, and raises TypingInfoEvent. After the test ends, only the typed text is drawn.
 */
namespace ExamClient.Typing
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    public partial class TypingCode : UserControl
    {
        private string typingContent;
        private string testContent;
        /// <summary>
        /// Percentage of typed characters that matched; it stays 100 while nothing has been typed.
        /// </summary>
        private int rate;
        private Font contentFont;
        private bool finished;
        private IntPtr imeContext;
        /// <summary>
        /// In this code it serves only as the lock object in UpdateContent.
        /// </summary>
        private KeyState[] keyStates;
        private int errorCount;
        private int rightCount;
        private int typedCount;
        private int second;
        private int speed;
        /// <summary>
        /// Time limit in seconds. Zero or less means no limit, so the test ends only when the input
        /// reaches the reference length.
        /// </summary>
        private int secondCount;
        /// <summary>
        /// Height of the most recently measured text, written by MeasureContent and read by
        /// ChangeStr.
        /// </summary>
        private float contentHeight;
        private bool started;
        private IContainer components;
        private PictureBox pictureBox;
        private Timer timer;

        public event TypingInfoEventHandler TypingInfoEvent;

        [DllImport("Imm32.dll")]
        private static extern IntPtr ImmGetContext(IntPtr hWnd);
        [DllImport("Imm32.dll")]
        private static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC);
        [DllImport("Imm32.dll")]
        private static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);
        [DllImport("Imm32.dll")]
        private static extern int ImmGetCompositionString(IntPtr hIMC, int dwIndex, StringBuilder lpBuf, int dwBufLen);
        [DllImport("user32.dll")]
        private static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);
        [DllImport("user32.dll")]
        private static extern bool ShowCaret(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool SetCaretPos(int x, int y);
        [DllImport("user32.dll")]
        private static extern bool DestroyCaret();

        public TypingCode()
        {
            this.typingContent = "";
            this.testContent = "";
            this.rate = 100;
            this.contentFont = new Font("仿宋_GB2312", 15f);
            this.finished = false;
            this.imeContext = IntPtr.Zero;
            this.keyStates = new KeyState[] { new KeyState(0, 0, 0, 0) };
            this.errorCount = 0;
            this.typedCount = 0;
            this.rightCount = 0;
            this.second = 0;
            this.speed = 0;
            this.secondCount = 0;
            this.contentHeight = 70f;
            this.started = false;
            this.components = null;
            this.InitializeComponent();
        }

        public string TestContent
        {
            get
            {
                return this.testContent;
            }
            set
            {
                this.testContent = value;
                this.UpdateContent(this.testContent);
                this.pictureBox.Invalidate();
            }
        }

        public string TypingContent
        {
            get
            {
                return this.typingContent;
            }
            set
            {
                this.typingContent = value;
                this.UpdateContent(this.typingContent);
                this.pictureBox.Invalidate();
            }
        }

        public int Second
        {
            get
            {
                return this.second;
            }
            set
            {
                this.second = value;
            }
        }

        public int SecondCount
        {
            get
            {
                return this.secondCount;
            }
            set
            {
                this.secondCount = value;
            }
        }

        public int Rate
        {
            get
            {
                return this.rate;
            }
            set
            {
                this.rate = value;
            }
        }

        public int Speed
        {
            get
            {
                return this.speed;
            }
            set
            {
                this.speed = value;
            }
        }

        /// <summary>
        /// The old font is disposed before it is replaced. The text that is currently shown is then
        /// measured again: the typed text after the test ends, the reference text before that.
        /// </summary>
        public string dFontName
        {
            set
            {
                this.contentFont.Dispose();
                this.contentFont = new Font(value, 15f);
                if (this.finished)
                {
                    this.UpdateContent(this.testContent);
                }
                else
                {
                    this.UpdateContent(this.TypingContent);
                }
                this.pictureBox.Invalidate();
            }
        }

        /// <summary>
        /// Cuts the reference text at its first NUL, then clears the input and counters. started is
        /// set before the last measurement so that MeasureContent uses the picture box's graphics.
        /// </summary>
        public void ShowTypingContent()
        {
            this.TypingContent = this.ChangeStrB(this.TypingContent);
            this.ClearInput();
            this.errorCount = 0;
            this.rightCount = 0;
            this.typedCount = 0;
            this.second = 0;
            this.speed = 0;
            this.finished = false;
            this.started = true;
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Start();
            this.UpdateContent(this.TypingContent);
        }

        /// <summary>
        /// Keeps doubling the text, joined by a line break, until its measured height at the box's
        /// width reaches the box's height. For example, text 30 high in a 100-high box is doubled
        /// twice.
        /// </summary>
        public string ChangeStr(string str)
        {
            this.MeasureContent(str);
            while (this.contentHeight < this.pictureBox.Height)
            {
                str = str + "\r\n" + str;
                this.MeasureContent(str);
            }
            return str;
        }

        /// <summary>
        /// "ab\0cd" gives "ab"; text without a NUL comes back whole.
        /// </summary>
        public string ChangeStrB(string str)
        {
            return str.Split('\0')[0];
        }

        private void MeasureContent(string text)
        {
            // Before a test starts, the control's own graphics are used; during a test, the
            // picture box's are used. Both measure at the box's width, so line wrapping matches
            // the drawing.
            Graphics graphics = null;
            if (this.started)
            {
                graphics = this.pictureBox.CreateGraphics();
            }
            else
            {
                graphics = this.CreateGraphics();
            }
            this.contentHeight = graphics.MeasureString(text, this.contentFont, this.pictureBox.Width).Height;
            graphics.Dispose();
        }

        private void DrawTypingContent(Graphics graphics)
        {
            graphics.DrawString(this.typingContent, this.contentFont, Brushes.Gray, new RectangleF(0f, 0f, this.pictureBox.Width, this.pictureBox.Height));
        }

        private void DrawTestContent(Graphics graphics)
        {
            graphics.DrawString(this.testContent, this.contentFont, Brushes.Blue, new RectangleF(0f, 0f, this.pictureBox.Width, this.pictureBox.Height));
        }

        /// <summary>
        /// Removes the last typed character but leaves the right, error and typed counts as they
        /// were, so a corrected mistake still counts.
        /// </summary>
        private void Backspace()
        {
            if (this.started && this.testContent.Length > 0)
            {
                this.testContent = this.testContent.Substring(0, this.testContent.Length - 1);
                this.UpdateContent(this.testContent);
                this.pictureBox.Invalidate();
            }
        }

        private void ClearInput()
        {
            this.testContent = "";
            this.pictureBox.Invalidate();
        }

        private void InputChar(char character)
        {
            // Ignores input before the start, after the end, and once the input is as long as the
            // reference.
            if (!this.started || this.testContent.Length >= this.typingContent.Length)
            {
                return;
            }
            // The current input length is the index of the next reference character. For example,
            // with reference "abc" and input "a", the new character is compared with 'b'.
            if (this.typingContent[this.testContent.Length] == character)
            {
                this.rightCount++;
            }
            else
            {
                this.errorCount++;
            }
            this.typedCount++;
            this.testContent = this.testContent + character;
            this.UpdateContent(this.testContent);
            this.pictureBox.Invalidate();
        }

        private void UpdateContent(string text)
        {
            lock (this.keyStates)
            {
                this.MeasureContent(text);
            }
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (!this.finished)
            {
                this.DrawTypingContent(e.Graphics);
            }
            this.DrawTestContent(e.Graphics);
        }

        /// <summary>
        /// Runs once a second while a test is active.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.second++;
            bool timeUp = (this.secondCount > 0) && (this.second >= this.secondCount);
            if (timeUp || (this.testContent.Length >= this.typingContent.Length))
            {
                this.timer.Stop();
                this.timer.Enabled = false;
                this.started = false;
                this.finished = true;
                // Characters per minute, counting correct characters only: 90 right in 45 s gives
                // 90*60/45 = 120. second is at least 1 here because it was incremented above.
                this.speed = (this.rightCount * 60) / this.second;
                // Integer percentage: 57 right out of 60 typed gives 95. With no input it stays
                // 100.
                this.rate = (this.typedCount > 0) ? ((this.rightCount * 100) / this.typedCount) : 100;
                if (this.TypingInfoEvent != null)
                {
                    // Passes typed count, error count, seconds and speed; rate can be read only
                    // through the Rate property.
                    this.TypingInfoEvent(this.typedCount, this.errorCount, this.second, this.speed);
                }
                this.pictureBox.Invalidate();
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // WM_IME_SETCONTEXT: keeps the context handle associated with the window, so the IME
            // composes into it.
            if (m.Msg == 0x281)
            {
                this.imeContext = ImmGetContext(m.HWnd);
                ImmAssociateContext(m.HWnd, this.imeContext);
                ImmReleaseContext(m.HWnd, this.imeContext);
            }
            // 0x10f is WM_IME_COMPOSITION and 0x800 is GCS_RESULTSTR, so only committed text is
            // read, with a 256-unit buffer.
            if (m.Msg == 0x10f)
            {
                this.imeContext = ImmGetContext(m.HWnd);
                string result = null;
                if (this.imeContext != IntPtr.Zero)
                {
                    StringBuilder lpBuf = new StringBuilder(0x100);
                    if (ImmGetCompositionString(this.imeContext, 0x800, lpBuf, 0x100) > 0)
                    {
                        result = lpBuf.ToString(0, lpBuf.Length);
                    }
                    ImmReleaseContext(m.HWnd, this.imeContext);
                }
                if (result != null)
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        this.InputChar(result[i]);
                    }
                    // The message is not passed to the base handler, so the committed text is not
                    // entered a second time as ordinary characters.
                    return;
                }
            }
            // 0x102 is WM_CHAR. Backspace removes a character, other control characters such as
            // Enter are ignored, and the message still goes on to the base handler.
            if (m.Msg == 0x102)
            {
                char c = (char)m.WParam.ToInt32();
                if (c == '\b')
                {
                    this.Backspace();
                }
                else if (!char.IsControl(c))
                {
                    this.InputChar(c);
                }
            }
            base.WndProc(ref m);
        }

        private void PictureBox_MouseEnter(object sender, EventArgs e)
        {
            // Focus follows the mouse, so keystrokes reach this control's WndProc without a click.
            this.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox = new PictureBox();
            this.timer = new Timer();
            ((ISupportInitialize)this.pictureBox).BeginInit();
            this.SuspendLayout();
            this.pictureBox.Dock = DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(150, 150);
            this.pictureBox.Paint += new PaintEventHandler(this.PictureBox_Paint);
            this.pictureBox.MouseEnter += new EventHandler(this.PictureBox_MouseEnter);
            this.timer.Tick += new EventHandler(this.Timer_Tick);
            this.Controls.Add(this.pictureBox);
            this.Name = "TypingCode";
            this.Size = new System.Drawing.Size(150, 150);
            this.Text = "打字练习控件";
            ((ISupportInitialize)this.pictureBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
