/*
 * Catalog entry for a CFSE code: Code, Group and Rate, with English and Spanish text. It is stored
 * as a RavenEntity with IsInactive and IsDeleted flags and a LocaleKey.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class CodesCFSE : RavenEntity
    {

        public string Code { get; set; }

        public string Group { get; set; }

        public decimal Rate { get; set; }

        public string English { get; set; }

        public string Spanish { get; set; }

        /// <summary>
        /// IsInactive
        /// </summary>
        public bool IsInactive { get; set; }

        /// <summary>
        /// IsDeleted
        /// </summary>
        public bool IsDeleted { get; set; }

        public string LocaleKey { get; set; }
    }
}
