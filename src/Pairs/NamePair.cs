/*
 * Holds two strings; a default instance leaves both of them null.
 */
namespace Pairs
{
    internal struct NamePair
    {
        public string FirstText;

        public string SecondText;
    }
}
