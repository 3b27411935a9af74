using System;

namespace RalmeVia.Licensing
{
    public static class LicenseExtensions
    {
        /// <summary>
        /// Encrypt given string using given DateTime applied to string
        /// </summary>
        /// <param name="plainText">The plain text to encrypt.</param>
        /// <returns>Encrypted string</returns>
        public static string Crypt(this DateTime date, string plainText)
        {
            // Four digits, month then day, each zero-padded; March 7 gives "0307".
            string stringDate = string.Format("{0:D2}{1:D2}", date.Month, date.Day);

            // Inputs under 11 characters give an empty string, since the two slices below need 5 +
            // 6 characters.
            if (string.IsNullOrEmpty(plainText) || plainText.Length < 11)
            {
                return string.Empty;
            }

            // Only the first 5 and last 6 characters are kept, so anything in between is dropped
            // and cannot be recovered.
            string encrypted = plainText.Substring(0, 5) + plainText.Substring(plainText.Length - 6, 6);
            for (int i = 0; i < 4; i++)
            {
                // Each date digit is inserted that many places from the current end; a digit of 0
                // appends at the end.
                encrypted = encrypted.Insert(encrypted.Length - Convert.ToInt32(stringDate.Substring(i, 1)), stringDate[i].ToString());
            }
            return encrypted;
        }

        /// <summary>
        /// Decrypt given encrypted string using given DateTime applied to string
        /// </summary>
        /// <param name="encrypted">The encrypted text to decrypt.</param>
        /// <returns>Decrypted string</returns>
        public static string Decrypt(this DateTime date, string encrypted)
        {
            string stringDate = string.Format("{0:D2}{1:D2}", date.Month, date.Day);

            // Output from Crypt is always 11 + 4 = 15 characters, so anything shorter is rejected.
            if (string.IsNullOrEmpty(encrypted) || encrypted.Length < 15)
            {
                return string.Empty;
            }

            string plainText = encrypted;
            // Removes the inserted digits in reverse order; every insert shifted later positions,
            // so the order matters.
            for (int i = 3; i >= 0; i--)
            {
                // The extra -1 steps past the digit inserted at that offset from the end.
                plainText = plainText.Remove(plainText.Length - Convert.ToInt32(stringDate.Substring(i, 1)) - 1, 1);
            }
            return plainText;
        }
    }
}
