using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace RalmeVia.Logging
{
    /// <summary>
    /// Identifies this computer to the cloud (the UserCode of licence and e-file requests). The id
    /// is a SHA-256 of the operating system's machine id and the computer name, in upper-case hex,
    /// so it stays the same across restarts and never sends the raw ids.
    /// </summary>
    public class ComputerIdentifier : IComputerIdentifier
    {
        private string _id;

        /// <summary>
        /// Computed once per instance; the container holds a single one.
        /// </summary>
        public string Get()
        {
            if (_id != null)
                return _id;

            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(GetMachineId() + "|" + Environment.MachineName.ToUpperInvariant()));
                _id = BitConverter.ToString(hash).Replace("-", string.Empty);
            }

            return _id;
        }

        /// <summary>
        /// Windows keeps the installation's id in the registry as MachineGuid; other systems keep
        /// one in /etc/machine-id. With neither, only the computer name is used.
        /// </summary>
        private static string GetMachineId()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                    {
                        var guid = key == null ? null : key.GetValue("MachineGuid") as string;
                        if (!string.IsNullOrEmpty(guid))
                            return guid;
                    }
                }

                foreach (var path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                {
                    if (File.Exists(path))
                        return File.ReadAllText(path).Trim();
                }
            }
            catch (Exception)
            {
                // An unreadable id leaves the computer name as the only input.
            }

            return string.Empty;
        }
    }
}
