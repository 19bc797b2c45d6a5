/*
 * Pairs one string key with one string value in a small value type.
 */
namespace Data.Records
{
	internal struct NameValue
	{
		public string Key;

		public string Value;
	}
}
