/*
 * Wraps a byte array in a single-entry zip archive and reads it back out. Compress writes the data
 * as an entry named "update" at maximum compression with Zip64 off. Uncompress reads only the
 * first entry of an archive and returns its bytes; InstallUpdateProcess uses it on the downloaded
 * patch file.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;

namespace RalmeVia.Updater.Processes
{
    public static class CompressFileProcess
    {
        private const string _entryName = "update";

        public static byte[] Compress(byte[] data)
        {
            using (var stream = new MemoryStream())
            {
                using (var outStream = new ZipOutputStream(stream))
                {
                    // With Zip64 off, entry sizes are written in the classic 32-bit zip fields.
                    outStream.UseZip64 = UseZip64.Off;
                    outStream.SetLevel(9);

                    var newEntry = new ZipEntry(_entryName)
                    {
                        DateTime = DateTime.Now
                    };

                    outStream.PutNextEntry(newEntry);

                    outStream.Write(data, 0, data.Length);
                    outStream.CloseEntry();
                    // Finish writes the central directory, so the MemoryStream holds a complete
                    // archive before it is copied out. The copy has to come before Close, which
                    // also closes the underlying stream.
                    outStream.Finish();

                    byte[] destinationArray = new byte[stream.Length];

                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(destinationArray, 0, destinationArray.Length);
                    outStream.Close();

                    return destinationArray;
                }
            }
        }

        public static byte[] Uncompress(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                using (var zipStream = new ZipInputStream(stream))
                {
                    var entry = zipStream.GetNextEntry();

                    // The buffer is sized from the entry header's Size. The read must return
                    // exactly that many bytes, or an exception reports how many were read.
                    var buffer = new byte[entry.Size];
                    var size = zipStream.Read(buffer, 0, buffer.Length);

                    if (size != entry.Size)
                    {
                        throw new Exception("Invalid read: " + size);
                    }

                    return buffer;
                }
            }
        }
    }
}
