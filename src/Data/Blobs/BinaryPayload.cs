/*
 * Wraps a byte array; copying the struct shares the same array reference.
 */
namespace Data.Blobs
{
	internal struct BinaryPayload
	{
		public byte[] Bytes;
	}
}
