/*
 * Callback type that receives a byte buffer and a length, declared in the JFSDK namespace.
 */
namespace JFSDK
{
	public delegate void OnResultDelegate(byte[] data, int length);
}
