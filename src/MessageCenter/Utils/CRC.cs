/*
 * Provides MD5 and SHA-256 helpers. A CRC instance keeps an uppercase hex MD5 of its Source and
 * recomputes it whenever Source is set; the static methods hash strings (UTF-8 in, Base64 out),
 * byte arrays and whole files. There is also a hex MD5 of a timestamped string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Zaltenor.Utils;

namespace MessageCenter.Utils {
	public class CRC
    {
        /// <summary>
        /// Each instance owns one MD5 object and reuses it for every Source assignment.
        /// </summary>
        MD5 md5 = MD5.Create();
        String _hash;
        byte[] _source;

		//===========================================
        public byte[] Source
        {
            set
            {
                // Setting Source is the only thing that updates Hash; setting it to null leaves
                // the previous hash in place.
                _source = value;
                _Calculate();
            }
            get
            {
                return _source;
            }
        }

		//===========================================
        public string Hash
        {
			get
            {
                return _hash;
            }
        }

        /// <summary>
        /// Initializes CRC with Byte Array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static CRC CreateFromByteArray(Byte[] data)
        {
            CRC crc = new CRC();
            crc.Source = data;
            return crc;
        }

        public static CRC CreateFromFile(string path)
        {
            CRC res = new CRC();
            using (FileStream inFile = File.Open(path,FileMode.Open,FileAccess.Read,FileShare.Read))
            {
				// The whole file is read into one array whose length is cast to int, so the file
				// has to fit in a single array.
				Byte[] xData = new byte[inFile.Length];
                inFile.Read(xData, 0, (int)inFile.Length);
				res.Source = xData;
            }
            return res;
        }

		/// <summary>
        /// Creates string conversion of byte Array
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
		public static String ArrayToString(Byte[] array)
        {
            string res = "";
            foreach (Byte ibyte in array) 
            {
                // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF"; an
                // empty array gives an empty string.
                res += ibyte.ToString("X2");
            }
            return res;

        }

		/// <summary>
        /// Calculating hash
        /// </summary>
		private void _Calculate()
        {
            if (_source != null)
            {
                _hash = ArrayToString(md5.ComputeHash(_source));
            }
        }

        public static string GetSHA256Hash(string s)
        {
            // The string is hashed as UTF-8 and the result is Base64, not the hex form used by
            // Hash. A 32-byte SHA-256 digest becomes 44 characters, and a 16-byte MD5 digest
            // becomes 24.
            byte[] ByteArray = ByteStringConvertor.ToByteArray(s);
            byte[] result = GetSHA256Hash(ByteArray);
            return ByteStringConvertor.ToBase64(result);
        }


        public static string GetMD5Hash(string s)
        {
            byte[] ByteArray = ByteStringConvertor.ToByteArray(s);
            byte[] result = GetMD5Hash(ByteArray);
            return ByteStringConvertor.ToBase64(result);
        }


        public static byte[] GetSHA256Hash(byte[] ByteArray)
        {
            SHA256 _algorithm = SHA256.Create();
            // The return value of ComputeHash is not used; the Hash property holds the same digest
            // afterwards.
            _algorithm.ComputeHash(ByteArray);
            return _algorithm.Hash;
        }

        public static byte[] GetMD5Hash(byte[] ByteArray)
        {
            MD5 _algorithm = MD5.Create();
            _algorithm.ComputeHash(ByteArray);
            return _algorithm.Hash;
        }

        public static byte[] GetSHA256HashOfFile(string filePath)
        {
            byte[] hash=null;
            using (FileStream inFile = File.OpenRead(filePath))
            {
                byte[] bytes = new byte[inFile.Length];
                inFile.Read(bytes, 0, (int)inFile.Length);
                hash = CRC.GetSHA256Hash(bytes);
            }
            return hash;
        }

        public static byte[] GetMD5HashOfFile(string filePath)
        {
            byte[] hash = null;
            using (FileStream inFile = File.OpenRead(filePath))
            {
                byte[] bytes = new byte[inFile.Length];
                inFile.Read(bytes, 0, (int)inFile.Length);
                hash = CRC.GetMD5Hash(bytes);
            }
            return hash;
        }

        /// <summary>
        /// Now time hashed
        /// </summary>
        /// <returns></returns>
        public static string GetNowTimeHashString()
        {
            // Built from the local time to the second, so calls within the same second return the
            // same 32-character hex string.
            string s = string.Format("NOWTIME_IS_{0:yyyy.MM.dd_HH.mm.ss}_ГЫГЫ_:)))", DateTime.Now);
            byte[] ByteArray = ByteStringConvertor.ToByteArray(s);
            byte[] result = GetMD5Hash(ByteArray);
            StringBuilder tmp = new StringBuilder();
            foreach (byte chr in result)
            {
                tmp.Append(chr.ToString("X2"));
            }
            return tmp.ToString();
        }
    }
}
