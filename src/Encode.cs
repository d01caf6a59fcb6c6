/*
 * Provides an MD5 hex digest and AES string encryption that returns Base64 text. AesEncode and
 * AesDecode build both the key and the IV from one password string in the same way. When no
 * password is given they fall back to a shared static one, so UpdateSetMd5Hash must run before any
 * call that relies on it, and both directions must use the same string.
 */
global using Encode = Script.Evtavel.Encode;
using System.Security.Cryptography;
using System.Text;
using System.IO;


namespace Script.Evtavel;

public class Encode
{
    /// <summary>
    /// Empty until UpdateSetMd5Hash runs; both AES methods read it whenever their password argument
    /// is empty.
    /// </summary>
    private static string keyHash = "";

    public static void UpdateSetMd5Hash(string t)
    {
        keyHash = t;
    }

    public static string MD5(string input)
    {
        using System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = Encoding.ASCII.GetBytes(input);
        byte[] hashBytes = md5.ComputeHash(inputBytes);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Two uppercase hex digits per byte turn MD5's 16-byte digest into a 32-character
            // string.
            sb.Append(hashBytes[i].ToString("X2"));
        }

        return sb.ToString();
    }

    public static string AesEncode(string plainText, string password = "")
    {
        password = password == "" ? keyHash : password;

        byte[] ecodeByte;
        byte[] iv = new byte[16];         // 初期化ベクトル
        byte[] key = new byte[32];        // 暗号化キー
        byte[] pwBytes = Encoding.ASCII.GetBytes(password);

        // The ASCII password bytes fill the key and the IV from the start and are cut off or
        // zero-padded to fit; a 20-character password fills 20 key bytes and leaves 12 zero, while
        // the IV takes its first 16 bytes.
        System.Array.Copy(pwBytes, key, System.Math.Min(pwBytes.Length, key.Length));
        System.Array.Copy(pwBytes, iv, System.Math.Min(pwBytes.Length, iv.Length));

        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = iv;
            // 暗号化ストリームの作成
            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    // Read only after the StreamWriter is disposed, because disposing it closes
                    // the CryptoStream and writes the final padded block.
                    ecodeByte = msEncrypt.ToArray();
                }
            }
        }
        return System.Convert.ToBase64String(ecodeByte);
    }

    public static string AesDecode(string data, string key = "")
    {
        key = key == "" ? keyHash : key;

        byte[] base64 = System.Convert.FromBase64String(data);
        byte[] iv = new byte[16];         // 初期化ベクトル
        byte[] ky = new byte[32];        // 暗号化キー
        byte[] pwBytes = Encoding.ASCII.GetBytes(key);

        System.Array.Copy(pwBytes, ky, System.Math.Min(pwBytes.Length, ky.Length));
        System.Array.Copy(pwBytes, iv, System.Math.Min(pwBytes.Length, iv.Length));

        using (Aes aes = Aes.Create())
        {
            aes.Key = ky;
            aes.IV = iv;
            // 復号ストリームの作成
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

            // Decoding needs the same password string as encoding, and the input must be valid
            // Base64 or FromBase64String throws.
            using (MemoryStream msDecrypt = new MemoryStream(base64))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        return srDecrypt.ReadToEnd();
                    }
                }
            }
        }
    }


}
