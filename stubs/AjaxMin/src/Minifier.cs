// Stand-in for AjaxMin's Microsoft.Ajax.Utilities.Minifier (no registry serves it): JavaScript
// minification handed on to NUglify.
using System;
using NUglify;

namespace Microsoft.Ajax.Utilities
{
    public class Minifier
    {
        public string MinifyJavaScript(string source)
        {
            var result = Uglify.Js(source);

            if (result.HasErrors)
                throw new InvalidOperationException("JavaScript minification failed: " + string.Join("; ", result.Errors));

            return result.Code;
        }
    }
}
