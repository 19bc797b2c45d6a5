/*
 * Moves a staged AutoUpdate.exe from the Update subfolder over the copy in the program folder,
 * when a staged copy exists.
 */
using System.Windows.Forms;
using ExamClient.Logging;

namespace ExamClient
{
    public class ReplaceUpdateFile
    {
        public static void ReplaceAutoUpdateFile()
        {
            string updateFile = Application.StartupPath + "\\Update\\AutoUpdate.exe";
            if (FileHelper.FileExists(updateFile))
            {
                FileHelper.MoveFile(updateFile, Application.StartupPath, "AutoUpdate.exe");
            }
        }

    }
}
