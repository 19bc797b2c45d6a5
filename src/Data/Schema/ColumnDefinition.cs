/*
 * Describes one column, keeping every attribute as text, including nullability and sizes.
 */
namespace Data.Schema
{
	internal struct ColumnDefinition
	{
		public string Name;

		public string DataType;

		public string IsNullable;

		public string Length;

		public string Decimals;
	}
}
