/*
 * Encrypts and decrypts strings with DES in CBC mode with PKCS7 padding, using one key held in
 * static state that SetKey must supply first. Encrypt emits Base64 of the IV followed by the
 * ciphertext. Decrypt reads that IV back from the first block and decrypts the rest with the same
 * key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Belvovo
{

	public static class MD5Encryption
	{
		//No key until SetKey gives one: Encrypt and Decrypt throw before it.
		private static string szKey;

		public static void SetKey(string key)
		{
			szKey = key;
		}

		//DES takes an eight-byte key: a key of another length is turned into one with MD5.
		private static byte[] KeyBytes()
		{
			byte[] key = Encoding.UTF8.GetBytes(szKey);
			// For example, a key of 16 UTF-8 bytes is hashed, and the first 8 of the 16 digest
			// bytes are used.
			return key.Length == 8 ? key : MD5.HashData(key).AsSpan(0, 8).ToArray();
		}

		public static string Decrypt(string encryptedString)
		{
			//Create a DESCryptoServiceProvider.
			DESCryptoServiceProvider oDES = new DESCryptoServiceProvider();

			//Set the mode, padding and the key.
			oDES.Mode = CipherMode.CBC;
			oDES.Padding = PaddingMode.PKCS7;
			oDES.Key = KeyBytes();

			//The first block of the input holds the IV.
			byte[] encryptedBytes = Convert.FromBase64String(encryptedString);
			// BlockSize is 64 bits for DES, so the first 8 bytes are the IV. Input shorter than 8
			// bytes makes Array.Copy throw.
			int ivLength = oDES.BlockSize / 8;
			byte[] iv = new byte[ivLength];
			Array.Copy(encryptedBytes, iv, ivLength);
			oDES.IV = iv;
			
			//Create a MemoryStream that holds the encrypted bytes.
			using (MemoryStream oMemoryStream = new MemoryStream(encryptedBytes, ivLength, encryptedBytes.Length - ivLength))
			{
				//Create a CryptoStream through which we are going to be
				//pumping our data.
				//CryptoStreamMode.Read means that we are going to be just reading data out of the stream.
				//(the mode could be Write if we are going to be writing, or Read if we are going to read)
				using (CryptoStream oCryptoStream = new CryptoStream(oMemoryStream, oDES.CreateDecryptor(), CryptoStreamMode.Read))
				{
					//Create a StreamReader for easy reading.
					using (StreamReader oStreamReader = new StreamReader(oCryptoStream, Encoding.UTF8))
					{
						//Read the whole decrypted text.
						return oStreamReader.ReadToEnd();
					}
				}
			}
		}
		
		//Encrypt the input. 
		public static string Encrypt(string plainText)
		{
			// A fresh provider brings its own random IV, so the same text encrypted twice gives
			// different output.
			DESCryptoServiceProvider oDES = new DESCryptoServiceProvider();
			
			//Set the mode, padding and the key.
			oDES.Mode = CipherMode.CBC;
			oDES.Padding = PaddingMode.PKCS7;
			oDES.Key = KeyBytes();
			
			using (MemoryStream oMemoryStream = new MemoryStream())
			{
				//Store the IV ahead of the encrypted bytes.
				oMemoryStream.Write(oDES.IV, 0, oDES.IV.Length);

				//Create a CryptoStream through which we are going to be
				//pumping our data.
				//CryptoStreamMode.Write means that we are going to be
				//writing data to the stream and the output will be written
				//in the MemoryStream we have provided.
				using (CryptoStream oCryptoStream = new CryptoStream(oMemoryStream, oDES.CreateEncryptor(), CryptoStreamMode.Write))
				{
					//Write the sequence into the CryptoStream.
					byte[] buff = Encoding.UTF8.GetBytes(plainText);
					oCryptoStream.Write(buff, 0, buff.Length);
					// FlushFinalBlock writes the padded last block before the buffer is read. With
					// PKCS7, a 5-byte text becomes one 8-byte block, giving 16 bytes with the IV
					// and 24 Base64 characters.
					oCryptoStream.FlushFinalBlock();
					
					//Get the result.
					return Convert.ToBase64String(oMemoryStream.ToArray());
				}
			}
		}
	}

}
