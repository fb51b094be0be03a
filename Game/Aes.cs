/*
 * Encrypts and decrypts byte arrays with AES-128 in CBC mode. The key and IV are derived from a
 * fixed passphrase and salt, so every call rebuilds the same cipher. The Default type also wraps
 * the ciphertext as text, together with a timestamp and a SHA-256 hash over the base64 ciphertext,
 * the salt and the timestamp, and Decrypt checks that hash before decrypting. Simple passes raw
 * ciphertext, and None passes the bytes through unchanged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class Aes
{
    public enum Type
    {
        None,   // 不加密
        Default, // 預設加密法（密碼 + Salt + 時間戳記） - 傳輸更安全
        Simple, // 直接使用AES加密 - 傳輸資料量更小
    }

    private const String DefaultKey = "YOUR_AES_KEY"; // 金鑰

    public static byte[] DefaultKeyBytes;

    private static RijndaelManaged NewRijndaelManaged()
    {
        Rfc2898DeriveBytes databytes = new Rfc2898DeriveBytes(DefaultKey, getSalt());
        RijndaelManaged aes = new RijndaelManaged();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = 128;
        aes.BlockSize = 128;
        // Rfc2898DeriveBytes returns one continuous stream, so the first 16 bytes become the key
        // and the next 16 the IV. Swapping these two calls would swap key and IV and break
        // decryption of data encrypted before the change.
        aes.Key = databytes.GetBytes(aes.KeySize / 8);
        aes.IV = databytes.GetBytes(aes.BlockSize / 8);
        return aes;
    }

    public static byte[] getDefaultKey()
    {
        // Lazily caches the UTF-8 bytes of the constant: the first call fills the public static
        // field, and later calls return that same array.
        if (DefaultKeyBytes != null)
            return DefaultKeyBytes;
        DefaultKeyBytes = Encoding.UTF8.GetBytes(DefaultKey);
        return DefaultKeyBytes;
    }

    private const String Salt = "YOUR_AES_SALT"; // 加鹽值

    public static byte[] SaltBytes;

    public static byte[] getSalt()
    {
        // Same lazy caching as getDefaultKey; NewRijndaelManaged relies on it for the derivation
        // salt.
        if (SaltBytes != null)
            return SaltBytes;
        SaltBytes = Encoding.UTF8.GetBytes(Salt);
        return SaltBytes;
    }

    // 加密
    public static byte[] Encrypt(byte[] textToEncrypt, Type type = Type.Default)
    {
        if (type == Type.None)
        {
            // 不使用加密
            return textToEncrypt;
        }
        else
        {
            // 使用加密
            RijndaelManaged aes = NewRijndaelManaged();

            ICryptoTransform aesTrans = aes.CreateEncryptor();
            // Returns the whole padded ciphertext; with PKCS7, a 20-byte input becomes 32 bytes.
            byte[] result = aesTrans.TransformFinalBlock(textToEncrypt, 0, textToEncrypt.Length);

            // 預設（另外產生時間戳記和Hash值防止封包洩漏和竄改）
            if (type == Type.Default)
            {
                // 單次
                SHA256 sha256 = SHA256.Create();
                string time = Timef.timestamp.ToString();
                string b64 = Convert.ToBase64String(result);
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(b64 + Salt + time));
                // The payload becomes "time:base64:hexhash". Base64 never contains ':', so Decrypt
                // can split on it.
                result = Encoding.UTF8.GetBytes(time + ":" + b64 + ":" + ByteToString(hash));
            }

            return result;
        }
    }

    /// <summary>
    /// Writes each byte as two lowercase hex digits, so a 32-byte SHA-256 hash becomes 64
    /// characters; Decrypt compares against exactly this form.
    /// </summary>
    public static string ByteToString(byte[] bytes)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            sb.Append(bytes[i].ToString("x2"));
        }
        return sb.ToString();
    }

    // 解密（回傳是否解密成功）
    public static Boolean Decrypt(byte[] textToDecrypt, Type type, out byte[] decryptResult)
    {
        if (type == Type.None)
        {
            // 不使用加密
            decryptResult = textToDecrypt;
            return true;
        }
        else
        {
            byte[] data = null;
            switch (type)
            {
                case Type.Simple:
                    data = textToDecrypt;
                    break;
                case Type.Default:
                    string result = Encoding.UTF8.GetString(textToDecrypt);
                    var datas = result.Split(':');
                    // Fewer than three parts, or a hash mismatch, leaves data null, and Decrypt
                    // then returns false.
                    if (3 <= datas.Length)
                    {
                        string time = datas[0];
                        SHA256 sha256 = SHA256.Create();
                        var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(datas[1] + Salt + time));
                        if (datas[2] == ByteToString(hash))
                        {
                            data = Convert.FromBase64String(datas[1]);
                        }
                    }
                    break;
            }

            if (data == null)
            {
                // On any failure, including an enum value with no case, the input is handed back
                // unchanged as the result alongside false.
                decryptResult = textToDecrypt;
                return false;
            }

            // 使用解密
            RijndaelManaged aes = NewRijndaelManaged();
            // Ciphertext that passed the checks but decrypts with bad padding can throw here
            // instead of returning false.
            decryptResult = aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
            return true;
        }
    }
}
