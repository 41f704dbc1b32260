/*
 * Service that serializes values to UTF-8 bytes and reads them back from bytes or strings.
 */
using UiPath.Portable.Shared.Services;

namespace UiPath.Portable.Shared.Browser;

interface IRequestResponseSerializer : IService
{
	byte[] SerializeToUtf8Bytes<T>(T val);

	T Deserialize<T>(ReadOnlySpan<byte> data);

	T Deserialize<T>(string data);
}
