/*
 * Describes one table field, with type, nullability, length and decimals all held as strings.
 */
namespace VFProgram.Table
{
	public struct FieldStruct
	{
		public string fldName;

		public string fldType;

		public string fldIsNull;

		public string fldLength;

		public string fldDecimall;
	}
}
