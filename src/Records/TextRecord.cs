/*
 * Holds five public strings; a default instance leaves each one null.
 */
namespace Records
{
    internal struct TextRecord
    {
        public string FirstValue;
        public string SecondValue;

        public string ThirdValue;
        public string FourthValue;

        public string FifthValue;
    }
}
