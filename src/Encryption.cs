/*
 * Turns a string into the lowercase hex form of the MD5 hash of its UTF-8 bytes.
 */
using System.Text;
using System.Security.Cryptography;

public class Encryption
{
	public static string Encrypt(string password)
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] data = Encoding.UTF8.GetBytes(password);
        data = md5.ComputeHash(data);
        StringBuilder sb = new StringBuilder();
        // Each of the 16 hash bytes becomes two hex digits, giving a 32-character string.
        foreach (byte d in data)
            sb.Append(d.ToString("x2").ToLower());
        return sb.ToString();
	}

	public static void OutputTest(string password)
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] data = Encoding.UTF8.GetBytes(password);
        data = md5.ComputeHash(data);
        StringBuilder sb = new StringBuilder();
        foreach (byte d in data)
            sb.Append(d.ToString("x2").ToLower());
	}
}
