using System.Collections.Generic;
using System.IO;
using Nancy;
using NPOI.XSSF.UserModel;
using RalmeVia.Utils.CustomResponses;

namespace RalmeVia.Module.PRPay22.Excel
{
    /// <summary>
    /// Writes a list as one worksheet of an .xlsx workbook (a header row of the public property
    /// names, then one row per item in the property order) and answers it as a download.
    /// </summary>
    public class GenerateExcel
    {
        public Response Export<T>(IList<T> data, string fileName, bool skipHeader, bool autoSizeColumns, string sheetName)
        {
            var properties = typeof(T).GetProperties();
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet(sheetName);
            var rowIndex = 0;

            if (!skipHeader)
            {
                var header = sheet.CreateRow(rowIndex++);
                for (var i = 0; i < properties.Length; i++)
                    header.CreateCell(i).SetCellValue(properties[i].Name);
            }

            foreach (var item in data)
            {
                var row = sheet.CreateRow(rowIndex++);
                for (var i = 0; i < properties.Length; i++)
                {
                    var value = properties[i].GetValue(item, null);
                    row.CreateCell(i).SetCellValue(value == null ? string.Empty : value.ToString());
                }
            }

            if (autoSizeColumns)
                for (var i = 0; i < properties.Length; i++)
                    sheet.AutoSizeColumn(i);

            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                workbook.Write(ms);
                bytes = ms.ToArray();
            }
            return new FileResponse(() => new MemoryStream(bytes), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName, true);
        }
    }
}
