namespace Encryption
{
}
