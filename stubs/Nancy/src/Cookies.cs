// Stand-in for Nancy 1.x (no registry serves it): response cookies, written as Set-Cookie headers.
using System;
using System.Globalization;

namespace Nancy.Cookies
{
    /// <summary>
    /// Nancy's cookie also has Domain, Secure and HttpOnly.
    /// </summary>
    public interface INancyCookie
    {
        string Name { get; }

        string Value { get; }

        string Path { get; set; }

        DateTime? Expires { get; set; }
    }

    public class NancyCookie : INancyCookie
    {
        public NancyCookie(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public string Path { get; set; }

        public DateTime? Expires { get; set; }

        /// <summary>The Set-Cookie header value.</summary>
        public override string ToString()
        {
            var text = Name + "=" + Uri.EscapeDataString(Value ?? string.Empty);
            if (Path != null)
            {
                text += "; path=" + Path;
            }

            if (Expires.HasValue)
            {
                text += "; expires=" + Expires.Value.ToUniversalTime().ToString("R", CultureInfo.InvariantCulture);
            }

            return text;
        }
    }
}
