/*
 * Collects single PDF documents per output file and writes them out merged, in numbered chunks.
 * Each key given to the constructor owns a base path, a buffer and a chunk counter; AddRecord
 * fills the buffer and writes a chunk once it reaches BatchSize, and FlushRemaining writes what is
 * left. FlushRemaining must run after the last AddRecord, or the final partial chunk is never
 * written. Each chunk file gets the record range it holds appended to its name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfEngine;

namespace RalmeVia.Module.PRPay17.Infrastructure.Utils
{
    public class BatchGeneratePdfHelper
    {
        /// <summary>
        /// Keyed by the caller's file keys; each entry holds the base path, the pending documents
        /// and a 1-based chunk number.
        /// </summary>
        private readonly Dictionary<string, FileData> _fileData;

        /// <summary>
        /// WriteFile computes ranges as if every earlier chunk held exactly this many records, so
        /// changing it after chunks were written shifts the numbering.
        /// </summary>
        public int BatchSize
        {
            get { return _batchSize; }
            set { _batchSize = value; }
        }

        /// <summary>
        /// Merges a whole list in memory with the same Merger flags as WriteFile, with no buffering
        /// and no file.
        /// </summary>
        public static byte[] MergeSmallBatch(List<byte[]> data)
        {
            return Merger.Merge(data, true, true);
        }

        private int _batchSize = 250;

        public BatchGeneratePdfHelper(Dictionary<string, string> files )
        {
            _fileData = new Dictionary<string, FileData>(files.Count);
            foreach (var kv in files)
            {
                _fileData.Add(kv.Key, new FileData
                {
                    Path = kv.Value,
                    Iteration = 1,
                    Data = new List<byte[]>(_batchSize)
                });
            }
        }

        /// <summary>
        /// An unknown key throws KeyNotFoundException; with addCopy the same array is added twice,
        /// so the merged chunk contains that document twice.
        /// </summary>
        public void AddRecord(string fileKey, byte[] data, bool addCopy = false)
        {
            var fileData = _fileData[fileKey];
            if (addCopy)
                fileData.Data.AddRange(new[] { data, data });
            else
                fileData.Data.Add(data);

            // Below the threshold nothing is written; reaching or passing it writes the chunk,
            // starts a new buffer and advances the counter.
            if (fileData.Data.Count < _batchSize)
            {
                _fileData[fileKey] = fileData;
                return;
            }

            //Write the file and write to the file
            WriteFile(fileData);

            //Reinitialize the list
            fileData.Data = new List<byte[]>(_batchSize);

            fileData.Iteration++;
        }

        public void FlushRemaining()
        {
            // Changing an entry's properties inside the loop is allowed because the dictionary
            // itself is not modified.
            foreach (var kv in _fileData)
            {
                if(kv.Value.Data.Count > 0)
                {
                    WriteFile(kv.Value);

                    //Reinitialize the list
                    kv.Value.Data = new List<byte[]>(_batchSize);
                    kv.Value.Iteration++;
                }
            }
        }

        private string AppendCountToFileName(string fullPath, int start, int end)
        {
            var extension = Path.GetExtension(fullPath);
            if (string.IsNullOrEmpty(extension))
                return Path.GetFullPath(fullPath) + string.Format("_{0}-{1}", start, end);
            // For C:\out\w2.pdf with range 501-540 this gives C:\out\w2_501-540.pdf; a path
            // without an extension gets the suffix appended as is.
            return Path.GetFullPath(fullPath).Replace(extension, string.Format("_{0}-{1}{2}", start, end, extension));
        }

        class FileData
        {
            public string Path { get; set; }
            public List<byte[]> Data { get; set; }
            public int Iteration { get; set; }
        }

        private void WriteFile(FileData file )
        {
            //Compose the file path
            var start = (file.Iteration * _batchSize) - _batchSize + 1;
            // For chunk 3 with a size of 250, start is 750 - 250 + 1 = 501 and end is 750.
            var end = file.Iteration * _batchSize;

            if (file.Data.Count != _batchSize)
            {
                // A short final chunk of 40 records lowers end by 250 - 40 = 210, to 540.
                end -= _batchSize - file.Data.Count;
            }


            var finalFilePath = AppendCountToFileName(file.Path, start, end);

            //In case the file exist (existance should never happen since the file path contains reference to row number)
            //But for complying to scanners and security issues, we'll cover it
            if (File.Exists(finalFilePath))
            {
                File.Delete(finalFilePath);
            }

            // Merger.Merge combines the buffered documents into one PDF before its bytes are
            // written.
            System.IO.File.WriteAllBytes(finalFilePath, Merger.Merge(file.Data, true, true));
        }
    }
}
