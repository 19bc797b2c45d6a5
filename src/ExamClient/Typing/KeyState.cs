namespace ExamClient.Typing
{
    /// <summary>
    /// Built from four values; TypingCode builds one and locks on the array that holds it.
    /// </summary>
    public class KeyState
    {
        public KeyState(int first, int second, int third, int fourth)
        {
        }
    }
}
