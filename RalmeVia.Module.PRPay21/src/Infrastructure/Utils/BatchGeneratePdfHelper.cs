/*
 * Collects PDF data per named output file and writes it to disk in batches. Each batch of
 * BatchSize entries is merged into one PDF whose name carries the entry range, such as
 * report_251-500.pdf. Callers build it with a key-to-path map, call AddRecord per document, then
 * call FlushRemaining. Each key keeps its own pending list and batch counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfEngine;

namespace RalmeVia.Module.PRPay21.Infrastructure.Utils
{
    public class BatchGeneratePdfHelper
    {
        private readonly Dictionary<string, FileData> _fileData;
        private int _batchSize = 250;

        /// <summary>
        /// Lists created in the constructor get capacity from the value at that time, while
        /// WriteFile's range arithmetic reads the current value, so set this before adding records.
        /// </summary>
        public int BatchSize
        {
            get { return _batchSize; }
            set { _batchSize = value; }
        }

        public static byte[] MergeSmallBatch(List<byte[]> data)
        {
            return Merger.Merge(data, true, true);
        }

        public BatchGeneratePdfHelper(Dictionary<string, string> files)
        {
            _fileData = new Dictionary<string, FileData>(files.Count);

            foreach (var file in files)
            {
                _fileData.Add(file.Key, new FileData { Path = file.Value, Iteration = 1, Data = new List<byte[]>(_batchSize) });
            }
        }

        /// <summary>
        /// fileKey must be a key given to the constructor, or the lookup throws
        /// KeyNotFoundException. With addCopy the same array goes in twice, so a count of 249
        /// becomes 251, and all 251 entries are written as one file ending in _1-251.
        /// </summary>
        public void AddRecord(string fileKey, byte[] data, bool addCopy = false)
        {
            var curFile = _fileData[fileKey];

            if (addCopy)
            {
                curFile.Data.AddRange(new[] { data, data });
            }
            else
            {
                curFile.Data.Add(data);
            }

            
            if (curFile.Data.Count < _batchSize)
            {
                _fileData[fileKey] = curFile;
                return;
            }

            WriteFile(curFile);
            curFile.Data = new List<byte[]>(_batchSize);
            curFile.Iteration++;
        }

        /// <summary>
        /// Call after the last AddRecord, since AddRecord writes a batch only once it reaches
        /// BatchSize; keys with no pending entries are skipped.
        /// </summary>
        public void FlushRemaining()
        {
            foreach (var file in _fileData)
            {
                if (file.Value.Data.Count <= 0) continue;

                WriteFile(file.Value);
                file.Value.Data = new List<byte[]>(_batchSize);
                file.Value.Iteration++;
            }
        }

        private string AppendCountToFileName(string fullPath, int start, int end)
        {
            var ext = Path.GetExtension(fullPath);
            // The extension in the full path is replaced by the range plus extension, so "w2.pdf"
            // with 1 and 250 becomes "w2_1-250.pdf".
            return Path.GetFullPath(fullPath).Replace(ext, string.Format("_{0}-{1}{2}", start, end, ext));
        }

        private void WriteFile(FileData file)
        {
            // The range comes from the iteration counter: with BatchSize 250 and Iteration 3,
            // start is 501 and end is 750. If only 40 entries remain, rest is 210 and end becomes
            // 540.
            var startOnLast = ((file.Iteration * _batchSize) - _batchSize) + 1;
            var endOnLast = file.Iteration * _batchSize;

            if (file.Data.Count != _batchSize)
            {
                var rest = _batchSize - file.Data.Count;
                endOnLast -= rest;
            }

            var path = AppendCountToFileName(file.Path, startOnLast, endOnLast);

            // A file left at the same range name is removed before the merged bytes are written.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            
            File.WriteAllBytes(path, Merger.Merge(file.Data, true, true));
        }

        class FileData
        {
            public string Path { get; set; }
            public List<byte[]> Data { get; set; }
            public int Iteration { get; set; }
        }
    }
}
