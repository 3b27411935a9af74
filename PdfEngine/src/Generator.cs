using System;
using System.Collections.Generic;
using System.Linq;

namespace PdfEngine
{
    public static class Generator
    {
        /// <summary>
        /// Generates a populated PDF
        /// </summary>
        /// <param name="pathToPdf">Physical path to the source PDF.  WinApp must have read/write access to the directory.</param>
        /// <param name="maps">Defines how to map data onto the PDF</param>
        /// <param name="flattenFields">True by default. Simply true = filed will erase fillable box and just have the text.</param>
        /// <param name="wantResults">False by default. If true, the library will track what was mapped and what was not, and return it in MapResults object.</param>
        /// <returns>The new PDF, and the Map results if requested</returns>
        public static Output Generate(string pathToPdf, MapDefinitions maps, bool flattenFields = true, bool wantResults = false)
        {
            // Only this entry point passes wantResults through; the merge paths decide it
            // themselves.
            return Mapper.Map(pathToPdf, maps, flattenFields, wantResults);
        }

        /// <summary>
        /// Fills each form in list order and merges them, so page order follows the list; mapping
        /// results are never gathered here.
        /// </summary>
        public static Output GenerateFiles(List<KeyValuePair<string, MapDefinitions>> fileMaps, bool flattenFields = true)
        {
            var rawPdfs = new List<byte[]>(fileMaps.Count);
            foreach (var fileMap in fileMaps)
            {
                rawPdfs.Add((Mapper.Map(fileMap.Key, fileMap.Value, flattenFields, false)).PdfData);
            }
            // The merge uses its default optimize value; only flattening is passed along.
            var mergedPdf = Merger.Merge(rawPdfs, flattenFields);

            return new Output {PdfData = mergedPdf};
        }

        /// <summary>
        /// Same as the overload above, but results are collected in the same order as fileMaps, one
        /// entry per file.
        /// </summary>
        public static Output GenerateFiles(List<KeyValuePair<string, MapDefinitions>> fileMaps, out List<MapResults> results, bool flattenFields = true)
        {
            results = new List<MapResults>(fileMaps.Count);
            var rawPdfs = new List<byte[]>(fileMaps.Count);
            foreach (var fileMap in fileMaps)
            {
                var mapped = Mapper.Map(fileMap.Key, fileMap.Value, flattenFields, true);
                rawPdfs.Add(mapped.PdfData);
                results.Add(mapped.MappingResults);
            }
            var mergedPdf = Merger.Merge(rawPdfs, flattenFields);

            // Results leave only through the out parameter; MappingResults on the returned Output
            // stays null.
            return new Output {PdfData = mergedPdf};
        }
    }
}
