/*
 * Joins several PDFs given as byte arrays into one document, adding every page of each file in
 * list order.
 */
using System.IO;
using System.Collections.Generic;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace PdfEngine
{
    public static class Merger
    {
        public static byte[] Merge(List<byte[]> files, bool flatten = true, bool optimize = true)
        {
            var outputPdfDoc = new Document();
            using (var outputStream = new MemoryStream())
            {
                var copyPdfMaker = new PdfCopy(outputPdfDoc, outputStream);
                outputPdfDoc.Open();

                foreach (var file in files)
                {
                    var pdfReader = new PdfReader(file);
                    int n = pdfReader.NumberOfPages;
                    // Page numbers start at 1 and run through NumberOfPages.
                    for (var page = 1; page <= n; page++)
                    {
                        var importedpage = copyPdfMaker.GetImportedPage(pdfReader, page);
                        copyPdfMaker.AddPage(importedpage);
                    }
                    // Releases the copier's hold on this reader before the reader is closed and
                    // the next file is read.
                    copyPdfMaker.FreeReader(pdfReader);
                    pdfReader.Close();
                }

                // Closing the document finishes writing the merged file; ToArray then copies the
                // bytes, which MemoryStream allows even after it is closed.
                outputPdfDoc.Close();
                return outputStream.ToArray();
            }
        }
    }
}
