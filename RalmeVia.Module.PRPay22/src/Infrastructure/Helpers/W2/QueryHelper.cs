/*
 * Builds Lucene query text and index names for informative return lookups.
 * GetSerialNumberRangeLuceneQuery filters one company's records by serial number,
 * GetCorrespondingInformativeIndex maps an InformativeType to an index name, and
 * GetInformativeType parses text into that enum.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.Company;
using System.Collections.Generic;
using System.Text;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2
{
    public static class QueryHelper
    {
        /// <summary>
        /// Returns the builder so callers can append more clauses; range must be non-null because
        /// its Count is read directly.
        /// </summary>
        public static StringBuilder GetSerialNumberRangeLuceneQuery(string companyId, List<SerialNumberModel> range)
        {
            var builder = new StringBuilder();

            builder.AppendFormat("CompanyId: {0} AND NOT SerialNumber: 0 ", companyId);

            // An empty range leaves only the company and non-zero serial clauses. Example: c1 with
            // ranges 1–5 and 10–(no end) gives CompanyId: c1 AND NOT SerialNumber: 0 AND NOT ((
            // SerialNumber_Range: [Lx1 TO Lx5]  OR  SerialNumber_Range: [Lx10 TO Lx0] )).
            if (range.Count > 0)
            {
                builder.Append("AND NOT ((");

                for (int i = 0; i < range.Count; i++)
                {
                    var x = range[i];
                    builder.AppendFormat(" SerialNumber_Range: [Lx{0} TO Lx{1}] ", x.Start.GetValueOrDefault(0), x.End.GetValueOrDefault(0));

                    // OR goes only between ranges, never after the last one.
                    if (i + 1 < range.Count)
                    {
                        builder.Append(" OR ");
                    }
                }

                builder.Append("))");
            }

            return builder;
        }

        public static string GetCorrespondingInformativeIndex(InformativeType informativeType)
        {
            switch (informativeType)
            {
                case InformativeType.I480_6A: return "I4806AIndex";
                case InformativeType.I480_6B: return "I4806BIndex";
                case InformativeType.I480_6C: return "I4806CIndex";
                case InformativeType.I480_6D: return "I4806DIndex";
                case InformativeType.I480_6G: return "I4806GIndex";
                case InformativeType.I480_6SP: return "I4806SPIndex";
                case InformativeType.I480_7: return "I4807Index";
                case InformativeType.I480_7A: return "I4807AIndex";
                case InformativeType.I480_7B: return "I4807BIndex";
                case InformativeType.I480_7C: return "I4807CIndex";
                case InformativeType.I480_7D: return "I4807DIndex";
                case InformativeType.I480_7E: return "I4807EIndex";
                case InformativeType.I480_7F: return "I4807FIndex";
                case InformativeType.I480_7G: return "I4807GIndex";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Null, empty or unmatched text maps to All; Enum.TryParse is case-sensitive here and also
        /// accepts numeric strings.
        /// </summary>
        public static InformativeType GetInformativeType(string informativeType)
        {
            InformativeType tmp;
            return !InformativeType.TryParse(informativeType, out tmp) ? InformativeType.All : tmp;
        }
    }
}
