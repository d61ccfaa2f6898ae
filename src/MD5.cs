/// <summary>
/// The project's own MD5 helper (K2Socket1.Register hashes its check value with it); also the base
/// class of MD5CryptoServiceProvider.
/// </summary>
public class MD5
{
    /// <summary>
    /// The 16-byte MD5 digest of the UTF-8 bytes of text.
    /// </summary>
    public static byte[] GetMd5Bytes(string text)
    {
        return System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text));
    }
}
