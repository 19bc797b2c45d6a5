namespace ExamClient
{
    /// <summary>
    /// The answering machine's state that the safety threads check: this machine's IP, the IP,
    /// MAC and host name denied to the student, and whether a Ctrl press was already warned about.
    /// </summary>
    public static class AnswerCard
    {
        public static bool KeyBefore;
        public static string IP;
        public static string DenyIP;
        public static string DenyMac;
        public static string DenyHost;
    }
}
