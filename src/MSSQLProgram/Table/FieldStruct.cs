/*
 * Groups five strings for one table field; numeric-looking values stay text.
 */
namespace MSSQLProgram.Table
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
