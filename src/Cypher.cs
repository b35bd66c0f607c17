/*
 * Encrypts and decrypts strings with DES in ECB mode with PKCS7 padding, and carries the
 * ciphertext as Base64 text. The key is the ASCII bytes of the static field. Decrypt reverses
 * Encrypt: it decodes the Base64, decrypts through a CryptoStream, and reads the plain text back
 * as ASCII.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class Cypher {
	private static string solt = "CHANGEME";
	
	/// <summary>
	/// Descriptionファイルの暗号と復号
	/// </summary>

	/// <summary>
	/// 復号
	/// </summary>
	public static string Decrypt(string encryptedString) {
		var des = new DESCryptoServiceProvider();
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		// DES takes an 8-byte key, so setting Key succeeds only if the field's ASCII form is that
		// length.
		des.Key = Encoding.ASCII.GetBytes(solt);
		using (var ms = new MemoryStream(Convert.FromBase64String(encryptedString))) {
			using (var decryptStream = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Read)) {
				using (var sr = new StreamReader(decryptStream, Encoding.ASCII)) {
					return sr.ReadToEnd();
				}
			}
		}
	}
	
	/// <summary>
	/// 暗号化
	/// </summary>
	public static string Encrypt(string decryptedString) {
		var des = new DESCryptoServiceProvider();
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		des.Key = Encoding.ASCII.GetBytes(solt); //キー。鍵。暗号鍵。
		using (var ms = new MemoryStream()) {  
			using (var encryptStream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write)) {
				var data = Encoding.Default.GetBytes(decryptedString);
				encryptStream.Write(data, 0, data.Length);
				// FlushFinalBlock writes the padded last block; reading ms before this call would
				// leave that block out.
				encryptStream.FlushFinalBlock();
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}
}
