/*
 * Polls the keyboard every 300 ms in a loop meant for its own thread. While CheckForbid is on, it
 * warns when Ctrl goes down and warns again once Ctrl is no longer the only modifier held. The
 * shared static AnswerCard.KeyBefore flag remembers between polls that a press was seen.
 * StopThread ends the loop.
 */
namespace ExamClient.SafeControl
{
    using System.Threading;
    using System.Windows.Forms;

    public class AnswerControlThread
    {
        private bool running;
        private bool checkForbid;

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

        public bool CheckForbid
        {
            set
            {
                this.checkForbid = value;
            }
        }

        public void CheckAnswerSafe()
        {
            while (this.running)
            {
                if (this.checkForbid)
                {
                    if (AnswerCard.KeyBefore)
                    {
                        // Exact equality means Ctrl+Shift also counts as leaving the pressed
                        // state, just like releasing Ctrl.
                        if (Control.ModifierKeys != Keys.Control)
                        {
                            this.ShowForbidWarning();
                            AnswerCard.KeyBefore = false;
                        }
                    }
                    else if ((Control.ModifierKeys & Keys.Control) != Keys.None)
                    {
                        AnswerCard.KeyBefore = true;
                        this.ShowForbidWarning();
                    }
                }
                Thread.Sleep(300);
            }
        }

        private void ShowForbidWarning()
        {
            MessageUtil.ShowWarning("操作过于频繁请稍后再操作");
        }

        public AnswerControlThread()
        {
            this.running = true;
            this.checkForbid = false;
        }
    }
}
