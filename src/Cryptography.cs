using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES for the request keys: the key and IV come from the password and salt (PBKDF2, SHA-1, 1000
/// rounds), then AES-256-CBC with PKCS7 padding, returned as Base64.
/// </summary>
public class Cryptography
{
	public static string AES_encrypt(string text, string pass, string salt)
	{
		byte[] keyAndIV = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(pass), Encoding.UTF8.GetBytes(salt), 1000, HashAlgorithmName.SHA1, 48);
		using (Aes aes = Aes.Create()) {
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = keyAndIV[0..32];
			aes.IV = keyAndIV[32..48];
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}
	}
}
