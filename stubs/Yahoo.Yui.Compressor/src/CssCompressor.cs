// Stand-in for Yahoo.Yui.Compressor (no registry serves it): CSS compression handed on to NUglify.
using System;
using NUglify;
using NUglify.Css;

namespace Yahoo.Yui.Compressor
{
    public enum CompressionType
    {
        Standard
    }

    public class CssCompressor
    {
        public CompressionType CompressionType { get; set; }

        public bool RemoveComments { get; set; }

        public string Compress(string source)
        {
            var settings = new CssSettings { CommentMode = RemoveComments ? CssComment.None : CssComment.All };
            var result = Uglify.Css(source, settings);

            if (result.HasErrors)
                throw new InvalidOperationException("CSS compression failed: " + string.Join("; ", result.Errors));

            return result.Code;
        }
    }
}
