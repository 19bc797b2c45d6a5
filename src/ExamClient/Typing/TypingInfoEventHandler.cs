namespace ExamClient.Typing
{
    /// <summary>
    /// Raised when an attempt ends: characters typed, wrong ones, seconds used and characters per
    /// minute.
    /// </summary>
    public delegate void TypingInfoEventHandler(int typed, int errors, int seconds, int speed);
}
