namespace ExamClient.Solution
{
    public enum SolutionLoginOption
    {
    }
}
