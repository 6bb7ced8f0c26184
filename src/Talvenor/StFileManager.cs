/*
 * Decrypts bytes with AES, taking the key and IV from LocalSaveEncrypt's strings encoded as UTF-8.
 */
using System.Security.Cryptography;
using System.Text;

namespace Talvenor
{
	public class StFileManager
	{
		//-------------------------------
		// AES復号（鍵とIVはセーブデータと同じ）
		//-------------------------------
		public static byte[] AesDecrypt( byte[] data )
		{
			using( Aes aes = Aes.Create() ){
				aes.Key	= Encoding.UTF8.GetBytes( LocalSaveEncrypt.sKy );
				// The first 16 characters give a 16-byte IV, AES's block size, when they are
				// single-byte in UTF-8.
				aes.IV	= Encoding.UTF8.GetBytes( LocalSaveEncrypt.sIV.Substring( 0, 16 ) );
				return aes.CreateDecryptor().TransformFinalBlock( data, 0, data.Length );
			}
		}
	}
}
