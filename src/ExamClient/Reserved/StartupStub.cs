/*
 * Declares an empty internal class in the Reserved namespace.
 */
namespace ExamClient.Reserved
{
	internal class StartupStub
	{
	}
}
