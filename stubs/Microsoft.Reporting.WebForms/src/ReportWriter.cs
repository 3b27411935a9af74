// Stand-in for Microsoft.Reporting.WebForms (ReportViewer; no registry serves it): writes a report's title,
// parameters and data source rows as a plain PDF (iTextSharp) or an .xls workbook (NPOI).
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Reporting.WebForms
{
    internal static class ReportWriter
    {
        // Wider tables are split into bands of this many columns, each band listing every row.
        private const int ColumnsPerBand = 10;

        /// <summary>
        /// The page is always landscape A4, with 7-point Helvetica tables split into bands of ten
        /// columns, whatever the report definition says. ReportViewer lays its PDF out from the
        /// definition.
        /// </summary>
        public static byte[] Pdf(string title, List<KeyValuePair<string, string>> parameters, List<ReportTable> tables)
        {
            var stream = new MemoryStream();
            var document = new Document(PageSize.A4.Rotate(), 24, 24, 24, 24);
            PdfWriter.GetInstance(document, stream);
            document.Open();

            var titleFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14);
            var headFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 7);
            var font = FontFactory.GetFont(FontFactory.HELVETICA, 7);

            document.Add(new Paragraph(title, titleFont));
            foreach (var parameter in parameters)
                document.Add(new Paragraph(parameter.Key + ": " + parameter.Value, font));

            foreach (var table in tables)
            {
                document.Add(new Paragraph(table.Name + " (" + table.Rows.Count + ")", headFont) { SpacingBefore = 8 });

                for (var start = 0; start < table.Columns.Length; start += ColumnsPerBand)
                {
                    var count = Math.Min(ColumnsPerBand, table.Columns.Length - start);
                    var pdfTable = new PdfPTable(count) { WidthPercentage = 100, HeaderRows = 1, SpacingBefore = 4 };

                    for (var c = start; c < start + count; c++)
                        pdfTable.AddCell(new PdfPCell(new Phrase(table.Columns[c], headFont)) { GrayFill = 0.9f });

                    foreach (var row in table.Rows)
                        for (var c = start; c < start + count; c++)
                            pdfTable.AddCell(new Phrase(Convert.ToString(row[c]), font));

                    document.Add(pdfTable);
                }
            }

            document.Close();
            return stream.ToArray();
        }

        /// <summary>
        /// ReportViewer's Excel output also follows the definition's layout. Here each data source
        /// gets a sheet of its own, with the title and parameters repeated at its top.
        /// </summary>
        public static byte[] Excel(string title, List<KeyValuePair<string, string>> parameters, List<ReportTable> tables)
        {
            var workbook = new HSSFWorkbook();

            if (tables.Count == 0)
                WriteHead(workbook.CreateSheet(WorkbookUtil.CreateSafeSheetName(title)), title, parameters);

            foreach (var table in tables)
            {
                var sheet = workbook.CreateSheet(WorkbookUtil.CreateSafeSheetName(table.Name ?? "Sheet" + (workbook.NumberOfSheets + 1)));
                var r = WriteHead(sheet, title, parameters) + 1;

                var header = sheet.CreateRow(r++);
                for (var c = 0; c < table.Columns.Length; c++)
                    header.CreateCell(c).SetCellValue(table.Columns[c]);

                foreach (var values in table.Rows)
                {
                    var row = sheet.CreateRow(r++);
                    for (var c = 0; c < values.Length; c++)
                    {
                        var value = values[c];
                        if (value == null) continue;

                        if (IsNumber(value))
                            row.CreateCell(c).SetCellValue(Convert.ToDouble(value));
                        else
                            row.CreateCell(c).SetCellValue(Convert.ToString(value));
                    }
                }
            }

            var stream = new MemoryStream();
            workbook.Write(stream);
            return stream.ToArray();
        }

        // Writes the title and one name/value row per parameter; returns the next free row.
        private static int WriteHead(NPOI.SS.UserModel.ISheet sheet, string title, List<KeyValuePair<string, string>> parameters)
        {
            var r = 0;
            sheet.CreateRow(r++).CreateCell(0).SetCellValue(title);
            foreach (var parameter in parameters)
            {
                var row = sheet.CreateRow(r++);
                row.CreateCell(0).SetCellValue(parameter.Key);
                row.CreateCell(1).SetCellValue(parameter.Value);
            }
            return r;
        }

        private static bool IsNumber(object value)
        {
            if (value is Enum) return false;
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
