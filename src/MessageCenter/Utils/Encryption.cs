/*
 * Encrypts strings with DES using a key and IV fixed in code. Encrypt writes the text through a
 * CryptoStream into memory and returns the cipher bytes, and Decrypt reverses this. Both create
 * one shared provider on first use.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace MessageCenter.Utils {
	public class Encryption
	{
		//===========================================
		private static DESCryptoServiceProvider crypto = null;

		//===========================================
		private static void KeyInit()
        {
            byte[] Key = 
				{
                    0x3B, 0x08, 0x0D, 0x1D, 0x3A, 0x32, 0x14, 0x03
                };

            byte[] Vector = 
				{
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                };

			// The provider is published only once its key is set, so a second thread never
			// encrypts with a random key.
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Key = Key;
            provider.IV = Vector;
            crypto = provider;
        }

		//===========================================
		public static byte[] Encrypt(
            String PlainText)
        {
            if ( crypto==  null)
            {
                KeyInit();
            }
            MemoryStream Mstream = new MemoryStream();
            CryptoStream encStream = new CryptoStream(
                Mstream,
                crypto.CreateEncryptor(),
                CryptoStreamMode.Write);

            // StreamWriter writes UTF-8 by default. Closing it flushes the final padded block and
            // closes encStream and Mstream along the chain.
            StreamWriter sw = new StreamWriter(encStream);
            sw.Write(PlainText);
            sw.Close();
            encStream.Close();
            // ToArray still works on a MemoryStream that is already closed, which is why it can
            // come after the closes that complete the cipher text.
            byte[] buffer = Mstream.ToArray();
            Mstream.Close();

            return buffer;
        }

		//===========================================
        public static String Decrypt(
            Byte[] CypherText)
        {
 			if (crypto==null)
            {
                KeyInit();
            }
            MemoryStream msDecrypt = new MemoryStream(CypherText);
            CryptoStream Decryptor = new CryptoStream(
                msDecrypt,
                crypto.CreateDecryptor(),
                CryptoStreamMode.Read);

            StreamReader decryptReader =
                new StreamReader(Decryptor);

            // Padding is checked when the last block is read, so input that is truncated or
            // encrypted with another key throws CryptographicException here.
            string message = decryptReader.ReadToEnd();
            
			decryptReader.Close();
            Decryptor.Close();
			msDecrypt.Close();
            return message;
        }
	}
}
