using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class Crypting
{
	
	public Crypting ()
	{
	}
	
	/// <summary>
        /// Returns the hashed password using the MD5CryptoServiceProvider class
        /// </summary>
        /// <param name="password">The password to hash</param>
        /// <returns>Hashed password</returns>
        public string CreateHash(string password)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(password);
            bytes = md5.ComputeHash(bytes);
            return ByteArrayToString(bytes);
        }

        /// <summary>
        /// Converts a byte array to a string
        /// </summary>
        /// <param name="arrInput">byte array to convert</param>
        /// <returns>the converted string</returns>
        static string ByteArrayToString(byte[] arrInput)
        {
            int i;
            System.Text.StringBuilder sOutput = new System.Text.StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
}
