using System.IO;
using System.Text;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// A StringWriter that reports UTF-8, so an XmlSerializer writing through it declares
    /// encoding="utf-8" (a plain StringWriter declares utf-16).
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
