/*
 * Encrypts and decrypts data with Rijndael in CBC mode, using a 256-bit key, a 256-bit block and
 * PKCS7 padding. The key and IV are the UTF-8 bytes of the two constants. Each method builds its
 * own transform and passes the data through a CryptoStream over a MemoryStream. The string
 * overloads wrap the byte path, taking UTF-8 text in and giving Base64 text out, so only a string
 * from encryptRJ256(string) fits decryptRJ256(string).
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 暗号化処理
/// </summary>
public class LocalSaveEncrypt
{
	//キー
	public const string sKy = "PLACEHOLDER_SAVE_KEY_32_BYTES_00";
	/// <summary>
	/// Both constants must encode to exactly 32 UTF-8 bytes, because they serve as the 256-bit key
	/// and the 256-bit IV; any other length makes CreateEncryptor or CreateDecryptor throw.
	/// </summary>
	public const string sIV = "PLACEHOLDER_SAVE_IV__32_BYTES_00";

	public static string encryptRJ256(string param)
	{
		string sSourceData = param;

		//Create the Rijndael object and set the parameters.
		RijndaelManaged rj256 = new RijndaelManaged();
		rj256.Padding = PaddingMode.PKCS7;
		rj256.Mode = CipherMode.CBC;
		rj256.KeySize = 256;
		// The 256-bit block is wider than the 128-bit AES block, so the decrypting side must also
		// use a Rijndael block size of 256.
		rj256.BlockSize = 256;
		byte[] encrypted;
		byte[] toEncryptArray;
		byte[] key = Encoding.UTF8.GetBytes(sKy);
		byte[] IV = Encoding.UTF8.GetBytes(sIV);
		//Get an ICryptoTransform object to encrypt from the RijndaelManaged object
		ICryptoTransform encryptor = rj256.CreateEncryptor(key, IV);
		//Create the meory stream for encrypted data
		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
		toEncryptArray = Encoding.UTF8.GetBytes(sSourceData);
		csEncrypt.Write(toEncryptArray, 0, toEncryptArray.Length);
		// FlushFinalBlock writes the PKCS7 padding, which always adds 1 to 32 bytes: a 64-byte
		// input becomes 96 bytes of ciphertext and a 10-byte input becomes 32.
		csEncrypt.FlushFinalBlock();
		encrypted = msEncrypt.ToArray();
		csEncrypt.Close();
		encryptor.Dispose();
		rj256.Clear();
		return System.Convert.ToBase64String(encrypted);
	}

	public static string decryptRJ256(string param)
	{
		string sEncryptedString = param;

		RijndaelManaged rj256 = new RijndaelManaged();
		rj256.Padding = PaddingMode.PKCS7;
		rj256.Mode = CipherMode.CBC;
		rj256.KeySize = 256;
		rj256.BlockSize = 256;
		byte[] key = Encoding.UTF8.GetBytes(sKy);
		byte[] IV = Encoding.UTF8.GetBytes(sIV);
		ICryptoTransform decryptor = rj256.CreateDecryptor(key, IV);
		// Invalid Base64 throws FormatException here, and a wrong key or damaged ciphertext throws
		// during the read; neither exception is caught in this method.
		byte[] tmp = System.Convert.FromBase64String(sEncryptedString);
		MemoryStream original = new MemoryStream();
		MemoryStream ms = new MemoryStream(tmp);
		CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
		cs.CopyTo(original);
		cs.Close();
		decryptor.Dispose();
		rj256.Clear();
		return Encoding.UTF8.GetString(original.ToArray());
	}
	public static byte[] encryptRJ256(byte[] param)
	{
		byte[] sSourceData = param;

		//Create the Rijndael object and set the parameters.
		RijndaelManaged rj256 = new RijndaelManaged();
		rj256.Padding = PaddingMode.PKCS7;
		rj256.Mode = CipherMode.CBC;
		rj256.KeySize = 256;
		rj256.BlockSize = 256;
		byte[] encrypted;
		byte[] toEncryptArray;
		byte[] key = Encoding.UTF8.GetBytes(sKy);
		byte[] IV = Encoding.UTF8.GetBytes(sIV);
		//Get an ICryptoTransform object to encrypt from the RijndaelManaged object
		ICryptoTransform encryptor = rj256.CreateEncryptor(key, IV);
		//Create the meory stream for encrypted data
		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
		toEncryptArray = sSourceData;
		csEncrypt.Write(toEncryptArray, 0, toEncryptArray.Length);
		csEncrypt.FlushFinalBlock();
		encrypted = msEncrypt.ToArray();
		csEncrypt.Close();
		encryptor.Dispose();
		rj256.Clear();
		return encrypted;
	}

	/// <summary>
	/// Reverses encryptRJ256(byte[]). The input length must be a multiple of 32, and the PKCS7
	/// padding is stripped so the result has the original plaintext length.
	/// </summary>
	public static byte[] decryptRJ256(byte[] param)
	{
		byte[] sEncryptedString = param;

		RijndaelManaged rj256 = new RijndaelManaged();
		rj256.Padding = PaddingMode.PKCS7;
		rj256.Mode = CipherMode.CBC;
		rj256.KeySize = 256;
		rj256.BlockSize = 256;
		byte[] key = Encoding.UTF8.GetBytes(sKy);
		byte[] IV = Encoding.UTF8.GetBytes(sIV);
		ICryptoTransform decryptor = rj256.CreateDecryptor(key, IV);
		byte[] tmp = sEncryptedString;
		MemoryStream original = new MemoryStream();
		MemoryStream ms = new MemoryStream(tmp);
		CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
		cs.CopyTo(original);
		cs.Close();
		decryptor.Dispose();
		rj256.Clear();
		
		return original.ToArray();
	}
}
