/*
 * Hashes text with MD5 and returns the digest as 32 lowercase hexadecimal characters, through a
 * lazily created singleton.
 */
using System.Security.Cryptography;
using System.Text;

namespace Core.Helpers
{
    public class CriptografiaHelper
    {
        private static CriptografiaHelper _instance;
        public static CriptografiaHelper Instance => _instance ?? (_instance = new CriptografiaHelper());

        private CriptografiaHelper()
        {
        }

        public string TextoToMd5(string text)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // ASCII encoding turns each non-ASCII character into '?', so different accented inputs
            // can share a hash.
            md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));
            byte[] result = md5.Hash;
            StringBuilder strBuilder = new StringBuilder();
            for (var count = 0; count < result.Length; count++)
            {
                strBuilder.Append(result[count].ToString("x2"));
            }

            return strBuilder.ToString();
        }
    }
}
