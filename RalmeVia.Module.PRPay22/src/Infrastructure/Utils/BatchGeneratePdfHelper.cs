using System.Collections.Generic;
using System.IO;
using PdfEngine;

namespace RalmeVia.Module.PRPay22.Infrastructure.Utils
{
    /// <summary>
    /// Helper that helps generating a massive amount of single-page PDFs in batches, reducing the resource load
    /// caused by the process in comparison to the old byte[] merging method.
    /// </summary>
    /// <remarks>
    /// The old merger takes a chunk of bytes at a time and sends it to the merger (byte[] MergeFiles)
    /// the old methodology accumulates all the bytes of the single pdfs (1 page), up until the final/big chunk is sent to the merging method.
    /// While this process doesn't have issues generating a SMALL number of pdf pages, it tends to cause high memory consumption and slowness when
    /// merging a huge number of documents, to save custom data notices e.g 8k, the process would require more than 8GB or even 10GB of RAM
    /// </remarks>
    public class BatchGeneratePdfHelper
    {
        /// <summary>
        /// Dictionary containing the data for generating Various files at the same time.
        /// <para>The Internal class keeps track of the way the data is batched and the amount of batches</para>
        /// </summary>
        private readonly Dictionary<string, FileData> _fileData;

        /// <summary>
        /// size at which the data will be batched to avoid resource exhaustion
        /// </summary>
        /// <remarks>
        /// Default BatchSize is 250, slight modifications have no real noticeable impact, not enough to drop 300 MB 
        /// of RAM usage, this seems to be a nice maximum about of resource spending and responsiveness vs speed
        /// </remarks>
        private int _batchSize = 250;

        /// <summary>
        /// Changing this after construction changes the flush threshold and the page numbers in
        /// file names. The lists already allocated keep their original capacity.
        /// </summary>
        public int BatchSize
        {
            get => _batchSize;
            set => _batchSize = value;
        }

        private class FileData
        {
            public string Path { get; set; }
            public List<byte[]> Data { get; set; }
            public int Iteration { get; set; }
        }

        public static byte[] MergeSmallBatch(List<byte[]> data)
        {
           return Merger.Merge(data, true, true);
        }

        /// <summary>
        /// Constructor sets all the data ready, dictionary key should be unique and will identify the way we add a byte[] object
        /// </summary>
        /// <param name="files">Dictionary key => fileName, Dictionary value => File Path</param>
        public BatchGeneratePdfHelper(Dictionary<string, string> files)
        {
            _fileData = new Dictionary<string, FileData>(files.Count);

            foreach (var file in files)
            {
                // Iteration starts at 1, so the first batch file is numbered 1 to BatchSize.
                _fileData.Add(file.Key, new FileData { Path = file.Value, Iteration = 1, Data = new List<byte[]>(_batchSize) });
            }
        }

        /// <summary>
        /// Add a byte[] (results of generating a pdf single page (single form)) to a specific file
        /// </summary>
        /// <param name="fileKey">Dictionary key to access the "place" where we save the found byte[], aka the file path</param>
        /// <param name="data">result coming from generating a pdf</param>
        public void AddRecord(string fileKey, byte[] data, bool addCopy = false)
        {
            // The key must be one passed to the constructor, because the dictionary indexer throws
            // KeyNotFoundException for an unknown key.
            var file = _fileData[fileKey];

            if (addCopy)
            {
                // With addCopy, the same page bytes are added twice, producing two consecutive
                // pages in the merged output.
                file.Data.AddRange(new[] { data, data });
            }
            else
            {
                file.Data.Add(data);
            }

            // haven't reached the batch limit yet
            if (file.Data.Count < _batchSize)
            {
                _fileData[fileKey] = file;
                return;
            }

            // A full batch is written to disk and the list is replaced, so the merged pages do not
            // stay in memory.
            WriteFile(file);
            file.Data = new List<byte[]>(_batchSize);
            file.Iteration++;
        }

        /// <summary>
        /// process data left on the data holder's, depending on the amount of data added to the data holders, and the current batch size,
        /// it is very possible that there will be some data left, to merge it and save it on the file.
        /// </summary>
        /// <remarks>important, if the data holder has a Count == 0, this method will not save a file</remarks>
        public void FlushRemaining()
        {
            // Only properties of the FileData objects are changed here, not the dictionary itself,
            // so enumerating it while flushing is allowed.
            foreach (var record in _fileData)
            {
                if (record.Value.Data.Count <= 0)
                    continue;

                WriteFile(record.Value);
                record.Value.Data = new List<byte[]>(_batchSize);
                record.Value.Iteration++;
            }
        }

        /// <summary>
        /// Simple string manipulation to add information to the file being saved, start and end point correlates to the amount of pages/file
        /// being merges together.
        /// </summary>
        /// <param name="fullPath">the file path that is defined when the object is created</param>
        /// <param name="start">start point of the merge</param>
        /// <param name="end">end point of the merge</param>
        /// <returns>the original file name and extension, with added information about the merge done on the file</returns>
        private string AppendCountToFileName(string fullPath, int start, int end)
        {
            // For example, "C:\out\notices.pdf" with start 1 and end 250 becomes
            // "C:\out\notices_1-250.pdf".
            var ext = Path.GetExtension(fullPath);
            return Path.GetFullPath(fullPath)
                .Replace(ext, string.Format("_{0}-{1}{2}", start, end, ext));
        }

        /// <summary>
        /// Generic file writer.
        /// </summary>
        /// The additional information added to the file name helps with custom data notices, by knowing the "start" and "end"
        /// points for merged files in a WinRar sort of way, this info file allows us to classify the files and make it possible
        /// to filter by order/amount of notice matching the proper custom data quantity.
        /// <param name="file"></param>
        private void WriteFile(FileData file)
        {
            // Page range for this batch. With BatchSize 250, iteration 3 covers 501 to 750. If
            // only 40 pages are left, end becomes 540.
            var start = file.Iteration * _batchSize - _batchSize + 1;
            var end = file.Iteration * _batchSize;

            // remove excess from the last iteration
            if (file.Data.Count != _batchSize)
            {
                end -= _batchSize - file.Data.Count;
            }

            var path = AppendCountToFileName(file.Path, start, end);

            // Deleting an existing file first means a rerun replaces old output rather than
            // failing on it.
            if (File.Exists(path))
                File.Delete(path);

            File.WriteAllBytes(path, Merger.Merge(file.Data, true, true));
        }
    }
}
