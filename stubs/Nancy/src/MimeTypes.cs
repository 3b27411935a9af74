// Stand-in for Nancy (no registry serves it): MimeTypes, the content type of a file name by its extension.
using System;
using System.Collections.Generic;
using System.IO;

namespace Nancy
{
    public static class MimeTypes
    {
        static readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            [".txt"] = "text/plain",
            [".pdf"] = "application/pdf",
            [".zip"] = "application/zip",
            [".xml"] = "application/xml",
            [".xls"] = "application/vnd.ms-excel",
            [".xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
        };

        public static string GetMimeType(string fileName)
        {
            return types.TryGetValue(Path.GetExtension(fileName) ?? string.Empty, out var type) ? type : "application/octet-stream";
        }
    }
}
