using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using OLProcessor;

namespace BELVITOR
{
	public class EncryptionIO
	{

		private static void EncryptBinaryData(string inPath, string outPath, byte[] rijnKey, byte[] rijnIniVector)
		{
			FileStream fsInput = null;
			FileStream fsEncrypted = null;
			CryptoStream csEncrypted = null;
			SymmetricAlgorithm symRijndael = null;
		
			const int blockSize = 2048;

			try
			{
				fsInput     = new FileStream(inPath, FileMode.Open, FileAccess.Read);
				fsEncrypted = new FileStream(outPath, FileMode.OpenOrCreate, FileAccess.Write);
				fsEncrypted.SetLength(0);

				byte[] bin = new byte[blockSize];
				long rdlen = 0;
				long totlen = fsInput.Length;

				symRijndael = SymmetricAlgorithm.Create();
				csEncrypted = new CryptoStream(fsEncrypted, symRijndael.CreateEncryptor(rijnKey, rijnIniVector), CryptoStreamMode.Write);
						
				while(rdlen < totlen)
				{            
					int len = fsInput.Read(bin, 0, bin.Length);
					csEncrypted.Write(bin, 0, len); 
					rdlen = rdlen + len;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (csEncrypted != null)
					csEncrypted.Close();
				if (fsEncrypted != null)
					fsEncrypted.Close();
				if (fsInput != null)
					fsInput.Close();
				if (symRijndael != null)
					symRijndael.Clear();
			}
		}

		private static void DecryptBinaryData(string inPath, string outPath, byte[] rijnKey, byte[] rijnIniVector)
		{
			FileStream fsInput = null;
			FileStream fsDecrypted = null;
			CryptoStream csDecrypted = null;
			SymmetricAlgorithm symRijndael = null;
		
			const int blockSize = 2048;

			try
			{
				fsInput     = new FileStream(inPath, FileMode.Open, FileAccess.Read);
				fsDecrypted = new FileStream(outPath, FileMode.OpenOrCreate, FileAccess.Write);
				fsDecrypted.SetLength(0);

				byte[] bin = new byte[blockSize];
				long rdlen = 0;
				long totlen = fsInput.Length;

				symRijndael = SymmetricAlgorithm.Create();
				csDecrypted = new CryptoStream(fsDecrypted, symRijndael.CreateDecryptor(rijnKey, rijnIniVector), CryptoStreamMode.Write);

				while(rdlen < totlen)
				{            
					int len = fsInput.Read(bin, 0, bin.Length);
					csDecrypted.Write(bin, 0, len); 
					rdlen = rdlen + len;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (csDecrypted != null)
					csDecrypted.Close();
				if (fsDecrypted != null)
					fsDecrypted.Close();
				if (fsInput != null)
					fsInput.Close();
				if (symRijndael != null)
					symRijndael.Clear();
			}
		}


		static byte[] initializationVector = Encoding.ASCII.GetBytes("IV_PLACEHOLDER__");
		static byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");
		// backwards compatibility
		static byte[] oldKey = Encoding.ASCII.GetBytes("OLD_KEY_");
		public EncryptionIO()
		{
		}

		#region "Symetric Encryption"


		public static string EncryptString(string plainMessage, string password) 
		{
			try
			{
				TripleDESCryptoServiceProvider tDESalg = new TripleDESCryptoServiceProvider();
				tDESalg.IV = new byte[8];
				// The MD5 hash of the password is the key PasswordDeriveBytes.CryptDeriveKey("RC2", "MD5", 128, iv)
				// gives on .NET Framework; Mono does not implement CryptDeriveKey.
				tDESalg.Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(password));
			
				MemoryStream memstmToEncrypt = new MemoryStream(plainMessage.Length * 2);
				CryptoStream encStream = new CryptoStream(memstmToEncrypt, tDESalg.CreateEncryptor(), CryptoStreamMode.Write);
			
				byte[] plainBytes = Encoding.UTF8.GetBytes(plainMessage);
				encStream.Write(plainBytes, 0, plainBytes.Length);
				encStream.FlushFinalBlock();

				// Convert encrypted data into a base64-encoded string.
				byte[] binaryData = new Byte[memstmToEncrypt.Length];
				memstmToEncrypt.Position = 0;
				memstmToEncrypt.Read(binaryData, 0, (int) memstmToEncrypt.Length);
				encStream.Close();
				return Convert.ToBase64String(binaryData);
			}
			catch (Exception	exp)
			{
				throw exp;
			}
		}
	
		/// <summary>
		/// Encrypts as EncryptString does; DecryptString reads the result.
		/// </summary>
		public static string EncryptString1(string plainMessage, string password)
		{
			return EncryptString(plainMessage, password);
		}

		public static string DecryptString(string encryptedBase64, string password) 
		{
			try
			{
				TripleDESCryptoServiceProvider tDESalg = new TripleDESCryptoServiceProvider();
				tDESalg.IV = new byte[8];
				// The MD5 hash of the password is the key PasswordDeriveBytes.CryptDeriveKey("RC2", "MD5", 128, iv)
				// gives on .NET Framework; Mono does not implement CryptDeriveKey.
				tDESalg.Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(password));

				byte[] fromEncodedBase64 = Convert.FromBase64String(encryptedBase64);
				MemoryStream memstmToDecrypt = new MemoryStream(encryptedBase64.Length);

				CryptoStream decStream = new CryptoStream(memstmToDecrypt,	tDESalg.CreateDecryptor(),	CryptoStreamMode.Write);
				decStream.Write(fromEncodedBase64, 0, fromEncodedBase64.Length);
				decStream.FlushFinalBlock();
				byte[] binaryData = new Byte[memstmToDecrypt.Length];
				memstmToDecrypt.Position = 0;
				memstmToDecrypt.Read(binaryData, 0, (int) memstmToDecrypt.Length);
				decStream.Close();	

				return Encoding.UTF8.GetString(binaryData);
			}
			catch(Exception	exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// Encrypts with the Outlook processor's own string encryption. The callers name no password,
		/// so the processor is given none (string.Empty); DecryptString(string, IOLProcessor, ...) reads
		/// the result.
		/// </summary>
		public static string EncryptString(string plainMessage, IOLProcessor olProcessor)
		{
			return olProcessor.EncryptString(plainMessage, string.Empty);
		}

		public static string DecryptString(string encrypted, IOLProcessor olProcessor, bool trimPadding)
		{
			return DecryptString(encrypted, olProcessor, trimPadding, false);
		}

		/// <summary>
		/// Decrypts with the Outlook processor (no password, as EncryptString). With trimPadding the NUL
		/// padding after the text is cut off: the XML readers ask for it, and OLRequest asks again with it
		/// when the text as decrypted does not parse. fields is true only for OLStoreInfo.Decode, which
		/// splits the text on the ";^;" marker itself; it changes nothing here.
		/// </summary>
		public static string DecryptString(string encrypted, IOLProcessor olProcessor, bool trimPadding, bool fields)
		{
			string plain = olProcessor.DecryptString(encrypted, string.Empty);
			return trimPadding ? plain.TrimEnd('\0') : plain;
		}

		#endregion

		#region "Binary Encryption"


		public static void EncryptBinaryData(string inPath, string outPath)
		{
			EncryptBinaryData(inPath, outPath, key, initializationVector);
		}

		public static void DecryptBinaryData(string inPath, string outPath, bool validateMsg)
		{
			DecryptBinaryData(inPath, outPath, key, initializationVector);

			if (validateMsg)
			{
				FileStream fs = new FileStream(outPath, FileMode.Open);
				BinaryReader br = new BinaryReader(fs);
				byte[] binaryData = br.ReadBytes(8);
				br.Close();
				fs.Close();

				if (binaryData[0] != 208 || binaryData[1] != 207 || binaryData[2] != 17 || binaryData[3] != 224 ||
					binaryData[4] != 161 || binaryData[5] != 177 || binaryData[6] != 26 || binaryData[7] != 225)
				{
					FileIO.DeleteFileComplete(outPath);
					DecryptBinaryData(inPath, outPath, oldKey, initializationVector);
				}
			}
		}

		#endregion
	}
}
