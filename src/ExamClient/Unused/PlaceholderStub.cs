/*
 * Declares an empty internal class in the Unused namespace.
 */
namespace ExamClient.Unused
{
	internal class PlaceholderStub
	{
	}
}
