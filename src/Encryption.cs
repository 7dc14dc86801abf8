/*
 * Encrypts and decrypts byte arrays with AES in CBC mode, using the same fixed key and IV for both
 * directions. Each call creates and disposes its own Aes object.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 与排行服务通信用的对称加密（AES-128-CBC，PKCS7），客户端与服务器用同一密钥。
/// </summary>
public class Encryption
{
    /// <summary>
    /// AES-128 needs a 16-byte key and IV, and ASCII encoding gives one byte per character.
    /// </summary>
    private static readonly byte[] m_key = Encoding.ASCII.GetBytes("fps_rank_aes_key");
    private static readonly byte[] m_iv = Encoding.ASCII.GetBytes("fps_rank_aes_iv0");

    public byte[] Encrypt(byte[] data)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = m_key;
            return aes.EncryptCbc(data, m_iv);
        }
    }

    public byte[] Decrypt(byte[] data)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = m_key;
            return aes.DecryptCbc(data, m_iv);
        }
    }
}
