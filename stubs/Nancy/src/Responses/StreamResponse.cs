// Stand-in for Nancy 1.x (no registry serves it): a response whose body is copied from a stream.
using System;
using System.IO;

namespace Nancy.Responses
{
    public class StreamResponse : Response
    {
        public StreamResponse(Func<Stream> source, string contentType)
        {
            ContentType = contentType;
            Contents = stream =>
            {
                using (var content = source())
                {
                    content.CopyTo(stream);
                }
            };
        }
    }
}
