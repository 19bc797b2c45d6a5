/*
 * Loops every 300 ms, meant for a worker thread. While CheckSave is on and Ctrl is held, it forces
 * Ctrl up and shows a warning, so Ctrl shortcuts cannot finish. StopThread ends the loop. Any
 * exception also ends it, silently, because the whole loop is inside the try.
 */
namespace ExamClient.SafeControl
{
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public class SaveControlThread
    {
        private bool running;
        private bool checkSave;

        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        public bool StopThread
        {
            get
            {
                return !this.running;
            }
            set
            {
                this.running = !value;
            }
        }

        public bool CheckSave
        {
            set
            {
                this.checkSave = value;
            }
        }

        public void CheckKeyBoard()
        {
            try
            {
                while (this.running)
                {
                    if (this.checkSave && ((Control.ModifierKeys & Keys.Control) != Keys.None))
                    {
                        this.ReleaseControlKey();
                        MessageUtil.ShowWarning("操作过于频繁请稍后再保存");
                    }
                    Thread.Sleep(300);
                }
            }
            catch
            {
            }
        }

        private void ReleaseControlKey()
        {
            // Sends virtual key 0x11 (VK_CONTROL) with flag 2 (KEYEVENTF_KEYUP), which is a
            // synthetic Ctrl key-up.
            keybd_event(0x11, 0, 2, 0);
        }

        public SaveControlThread()
        {
            this.running = true;
            this.checkSave = false;
        }
    }
}
