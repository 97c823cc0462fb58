using System.Text;

namespace PelreVik
{
    /// <summary>
    /// Hashes for the save files and the money check.
    /// </summary>
    public class HashHelper
    {
        /// <summary>
        /// The MD5 of text followed by salt, in UTF-8, as 32 lowercase hex characters.
        /// </summary>
        public static string MD5(string text, string salt)
        {
            byte[] data = Encoding.UTF8.GetBytes(text + salt);
            byte[] hash = System.Security.Cryptography.MD5.HashData(data);

            StringBuilder sb = new StringBuilder(32);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
