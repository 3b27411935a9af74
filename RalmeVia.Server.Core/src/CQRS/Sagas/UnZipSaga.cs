/*
 * Extracts an uploaded zip stream into a fresh temporary folder and returns that folder's path.
 * The stream is first copied whole into a temporary .zip file, because FastZip extracts from a
 * path. Both names come from a GUID with its dashes removed.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Logging;
using simplyCQRS.Saga;

namespace RalmeVia.Server.Core.CQRS.Sagas
{
    public class UnZipSaga : ISaga
    {
        public Stream File { get; set; }
    }

    public class UnZipSagaHandler : SagaHandler<UnZipSaga, string>
    {
        private readonly ILogger _log;

        public UnZipSagaHandler(ILogger log)
        {
            _log = log;
        }

        public override string Handle(UnZipSaga saga)
        {
            var tempPath = Path.GetTempPath();
            _log.Info(string.Format("Decompressing {0}", saga.File));

            string tempFileName = System.IO.Path.Combine(tempPath, Guid.NewGuid().ToString().Replace("-", "") + ".zip");
            using (var fs = File.OpenWrite(tempFileName))
            {
                // The stream is rewound in case the caller has already read it. Setting Position
                // and sizing the buffer to Length both require a seekable stream.
                saga.File.Position = 0;
                byte[] bytes = new byte[saga.File.Length];
                saga.File.Read(bytes, 0, bytes.Length);
                fs.Write(bytes, 0, bytes.Length);
            }

            string tempPathUncompress = Path.Combine(tempPath, Guid.NewGuid().ToString().Replace("-", ""));
            var fastZip = new FastZip();
            fastZip.ExtractZip(tempFileName, tempPathUncompress, null);

            return tempPathUncompress;
        }
    }
}
