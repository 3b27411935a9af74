using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The device id an e-filed return declares for the machine that made and filed it: 40
    /// hexadecimal digits, the SHA-1 of the machine's name, so it stays the same on one machine.
    /// </summary>
    public static class IrsDeviceId
    {
        public static string Get()
        {
            using (var sha1 = SHA1.Create())
            {
                var hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }
    }
}
