/*
 * Wraps one byte array; copies of the struct share that array.
 */
namespace Binary
{
    internal struct BinaryBuffer
    {
        public byte[] Bytes;
    }
}
