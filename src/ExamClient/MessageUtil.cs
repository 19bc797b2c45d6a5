using System.Windows.Forms;

namespace ExamClient
{
    public static class MessageUtil
    {
        public static void ShowWarning(string text)
        {
            // Modal: the calling thread waits until OK is pressed, so a warning from the check
            // loop pauses its checks.
            MessageBox.Show(text, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
