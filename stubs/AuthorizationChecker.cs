// Stand-in for the exam server's licence check, which can't be had here. It always refuses:
// nothing after the check in Main is reached through it.
public class AuthorizationChecker
{
    public AuthorizationChecker(string connectionString)
    {
    }

    public void CheckAuthorization(ref bool authorized, int n)
    {
        authorized = false;
    }
}
