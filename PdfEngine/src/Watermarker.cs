using System;
using System.IO;
using System.Text;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace PdfEngine
{
    public static class Watermarker
    {
        /// <summary>
        /// Adds a text watermark behind the content of each page of a PDF
        /// </summary>
        /// <param name="pdf">Raw PDF to add watermark to. PDF will remain fillable.</param>
        /// <param name="text">Text to watermark. Default "SAMPLE"</param>
        /// <param name="color">RGB color to use. Default Gray.</param>
        /// <param name="drawInBackground">Not used; the watermark is always drawn behind the content.</param>
        /// <returns>The watermarked PDF</returns>
        public static byte[] Stamp(byte[] pdf, string text = "SAMPLE", RgbColor color = null, bool drawInBackground = false)
        {
            return StampInternal(pdf, text, color);
        }


        /// <summary>
        /// Adds a text watermark behind the content of each page of a PDF
        /// </summary>
        /// <param name="pdf">Physical path to the PDF (WinApp must have file access). PDF will remain fillable.</param>
        /// <param name="text">Text to watermark. Default "SAMPLE"</param>
        /// <param name="color">RGB color to use. Default Gray.</param>
        /// <param name="drawInBackground">Not used; the watermark is always drawn behind the content.</param>
        /// <returns>The watermarked PDF</returns>
        public static byte[] Stamp(string pdf, string text = "SAMPLE", RgbColor color = null, bool drawInBackground = false)
        {
            return StampInternal(File.ReadAllBytes(pdf), text, color);
        }

        private static byte[] StampInternal(byte[] pdf, string text, RgbColor color = null, bool drawInBackground = false)
        {
            // A null colour falls back to RgbColor.Gray as read at call time.
            if (color == null)
            {
                color = RgbColor.Gray;
            }

            var reader = new PdfReader(pdf);
            var watermarkedMem = new MemoryStream();
            var stamper = new PdfStamper(reader, watermarkedMem);

            // Stamp each page
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                var pageSize = reader.GetPageSizeWithRotation(i);
                // Under content draws behind the page content, which is why the form fields stay
                // visible and fillable.
                var cb = stamper.GetUnderContent(i);

                cb.BeginText();
                // Created inside the loop, so a new font object is requested for every page.
                var bf = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, Encoding.ASCII.EncodingName, false);
                cb.SetFontAndSize(bf, 96);
                cb.SetRgbColorFill(color.GetRed, color.GetGreen, color.GetBlue);

                // Tilts the text along the page diagonal, e.g. a 612 x 792 page gives about 52.3
                // degrees.
                float angle = (float)GetAngle(pageSize.Height, pageSize.Width);

                // Centered at the page middle; at 96 points long text can run past the page edges.
                cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, text, pageSize.Width / 2, pageSize.Height / 2, angle);
                cb.EndText();
            }
            // Keeps the memory stream open so its bytes can be read after the stamper closes.
            stamper.Writer.CloseStream = false;
            stamper.Close();
            reader.Close();

            return watermarkedMem.ToArray();
        }

        /// <summary>
        /// Returns the angle in degrees of the line to (adjacent, opposite); Atan2 also covers a
        /// zero adjacent, giving 90.
        /// </summary>
        public static double GetAngle(double opposite, double adjacent)
        {
            return Math.Atan2(opposite, adjacent) * (180 / Math.PI);
        }
    }
}
