namespace ExamClient.Student
{
    public class StudentInfo
    {
        public string StudentNumber;
        public string Name;
    }
}
