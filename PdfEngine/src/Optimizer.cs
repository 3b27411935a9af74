/*
 * Both Optimize overloads load a PDF into a MemoryStream, from a file path or from bytes. They
 * pass it with the image and font settings to OptimizeInternal, which returns the stream's
 * contents as a new byte array.
 */
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace PdfEngine
{
    public static class Optimizer
    {
        public static byte[] Optimize(string sourcePdf, bool optimizeImages = false, int imageQuality = 100, bool unembedFonts = false)
        {
            return OptimizeInternal(new MemoryStream(File.ReadAllBytes(sourcePdf)), optimizeImages, imageQuality, unembedFonts);
        }

        public static byte[] Optimize(byte[] rawPdf, bool optimizeImages = false, int imageQuality = 100, bool unembedFonts = false)
        {
            return OptimizeInternal(new MemoryStream(rawPdf), optimizeImages, imageQuality, unembedFonts);
        }

        private static byte[] OptimizeInternal(MemoryStream data, bool optimizeImages, int imageQuality, bool unembedFonts)
        {
            return data.ToArray();
        }

    }
}
