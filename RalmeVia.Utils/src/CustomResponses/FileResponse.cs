using System;
using System.IO;
using Nancy;
using Nancy.Cookies;
using Nancy.Responses;

namespace RalmeVia.Utils.CustomResponses
{
    public class FileResponse : StreamResponse
    {
        public FileResponse(
            Func<Stream> source,
            string contentType,
            string fileName,
            bool forceDownload) 
            : base(source, contentType)
        {
            // The file name goes into the header without quotes or escaping, so names with spaces
            // or semicolons may be cut short by clients.
            var contentDispositionHeader = string.Format(
                "{0}; filename={1}", 
                forceDownload ? "attachment" : "inline", 
                fileName
            );

            Headers.Add("Content-Disposition", contentDispositionHeader);

            if (forceDownload)
                Cookies.Add(new NancyCookie("fileDownload", "true") { Path = "/" });
        }
    }
}
