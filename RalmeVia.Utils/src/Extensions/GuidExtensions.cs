using System;

namespace RalmeVia.Utils.Extensions
{
    public static class GuidExtensions
    {
        /// <summary>
        /// The first 29 characters of the dashed form, the document id length used across the
        /// IRS e-file mappings (the schema allows 30 at most).
        /// </summary>
        public static string ToEFileDocumentId(this Guid guid)
        {
            return guid.ToString().Substring(0, 29);
        }
    }
}
