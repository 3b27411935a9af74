/*
 * Zips a folder tree into an in-memory stream. The handler opens a ZipOutputStream over a
 * MemoryStream, walks the tree recursively adding each file under its path relative to the root,
 * finishes the archive, and returns the stream rewound to its start.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using simplyCQRS.Saga;

namespace RalmeVia.Server.Core.CQRS.Sagas
{
    public class ZipFolderSaga : ISaga
    {
        public string Folder { get; set; }
    }

    public class ZipFolderSagaHandler : SagaHandler<ZipFolderSaga, Stream>
    {
        public override Stream Handle(ZipFolderSaga saga)
        {
            var ms = new MemoryStream();
            var zipStream = new ZipOutputStream(ms);

            // Level 1 is the fastest, lightest deflate setting.
            zipStream.SetLevel(1);
            ZipFolder(saga.Folder, saga.Folder, zipStream);
            // Finish writes the archive's closing records without closing the MemoryStream, which
            // the caller still reads.
            zipStream.Finish();

            ms.Position = 0;

            return ms;
        }

        private static void ZipFolder(string rootFolder, string currentFolder, ZipOutputStream zStream)
        {
            string[] subFolders = Directory.GetDirectories(currentFolder);
            foreach (string folder in subFolders)
                ZipFolder(rootFolder, folder, zStream);

            // The root itself yields just "/", of length 1, so its files get no prefix. For root
            // C:\data and subfolder C:\data\idx the result is "\idx/", so file a.bin becomes
            // "\idx/a.bin".
            string relativePath = currentFolder.Substring(rootFolder.Length) + "/";

            if (relativePath.Length > 1)
                new ZipEntry(relativePath).DateTime = DateTime.Now;

            string[] files = Directory.GetFiles(currentFolder);
            foreach (string file in files)
                AddFileToZip(zStream, relativePath, file);
        }

        private static void AddFileToZip(ZipOutputStream zStream, string relativePath, string file)
        {
            Console.WriteLine(file);
            byte[] buffer = new byte[4096];

            string fileRelativePath = (relativePath.Length > 1 ? relativePath : string.Empty) + Path.GetFileName(file);
            ZipEntry entry = new ZipEntry(fileRelativePath) { DateTime = DateTime.Now };

            zStream.PutNextEntry(entry);

            using (FileStream fs = File.OpenRead(file))
            {
                int sourceBytes;
                do
                {
                    // Each chunk of up to 4096 bytes is written as soon as it is read. The last
                    // pass writes zero bytes and ends the loop.
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                    zStream.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }
        }
    }
}
