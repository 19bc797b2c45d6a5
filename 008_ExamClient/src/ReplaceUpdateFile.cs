namespace ExamClient
{
    public class ReplaceUpdateFile
    {
        /// <summary>
        /// Called with no arguments and returns nothing, so callers cannot tell whether any file
        /// was replaced.
        /// </summary>
        public static void ReplaceAutoUpdateFile()
        {
        }

    }
}
