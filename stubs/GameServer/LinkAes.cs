// Stand-in for the game's server: the server's side of the link encoding in src/Encode.cs
// (AesEncode/AesDecode). Same scheme: the password's ASCII bytes, zero-padded or cut, give the
// 32-byte key and the 16-byte IV; AES with .NET's defaults (CBC, PKCS7); text as UTF-8; base64.
using System.Security.Cryptography;
using System.Text;

namespace GameServer;

public static class LinkAes
{
    static (byte[] key, byte[] iv) KeyIv(string password)
    {
        byte[] key = new byte[32];
        byte[] iv = new byte[16];
        byte[] pw = Encoding.ASCII.GetBytes(password);
        Array.Copy(pw, key, Math.Min(pw.Length, key.Length));
        Array.Copy(pw, iv, Math.Min(pw.Length, iv.Length));
        return (key, iv);
    }

    public static string Encode(string plainText, string password)
    {
        var (key, iv) = KeyIv(password);
        using Aes aes = Aes.Create();
        byte[] plain = new UTF8Encoding(false).GetBytes(plainText);
        return Convert.ToBase64String(aes.CreateEncryptor(key, iv).TransformFinalBlock(plain, 0, plain.Length));
    }

    public static string Decode(string data, string password)
    {
        var (key, iv) = KeyIv(password);
        byte[] cipher = Convert.FromBase64String(data);
        using Aes aes = Aes.Create();
        byte[] plain = aes.CreateDecryptor(key, iv).TransformFinalBlock(cipher, 0, cipher.Length);
        return new UTF8Encoding(false).GetString(plain);
    }
}
