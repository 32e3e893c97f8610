using System.Text;

namespace LitJson.CalreTo
{
	/// <summary>
	/// RC4 stream cipher of the server protocol. The same call encrypts and decrypts; the key is the
	/// UTF-8 bytes of the key string (shared_key + token on requests, shared_key on replies).
	/// </summary>
	public static class RC4Util
	{
		public static void Cipher(ref byte[] data, string key)
		{
			byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? string.Empty);
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++) {
				s[i] = (byte)i;
			}
			if (keyBytes.Length > 0) {
				for (int i = 0, j = 0; i < 256; i++) {
					j = (j + s[i] + keyBytes[i % keyBytes.Length]) & 0xff;
					byte t = s[i]; s[i] = s[j]; s[j] = t;
				}
			}
			for (int n = 0, i = 0, j = 0; n < data.Length; n++) {
				i = (i + 1) & 0xff;
				j = (j + s[i]) & 0xff;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				data[n] ^= s[(s[i] + s[j]) & 0xff];
			}
		}
	}
}
