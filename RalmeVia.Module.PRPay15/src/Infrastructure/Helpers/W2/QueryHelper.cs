/*
 * Builds Lucene query text for serial numbers and maps informative types to index names. The range
 * query keeps one company's documents and excludes serial number 0 plus every range given.
 * GetInformativeType parses text into the enum, with All as the fallback.
 */
using System.Text;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Models;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2
{
    public static class QueryHelper
    {
        public static StringBuilder GetSerialNumberRangeLuceneQuery(string companyId, List<SerialNumberModel> range)
        {
            var sb = new StringBuilder();
            // companyId is inserted as given, with no escaping or quoting.
            sb.AppendFormat("CompanyId: {0} AND NOT SerialNumber: 0 ", companyId);
            // With an empty list, only the company and non-zero filters remain. A null list throws
            // here.
            if (range.Count > 0)
            {
                sb.Append("AND NOT ((");
                for (int i = 0; i < range.Count; i++)
                {
                    var element = range[i];
                    // Example: ranges {1, 5} and {10, null} give "AND NOT (( SerialNumber_Range:
                    // [Lx1 TO Lx5]  OR  SerialNumber_Range: [Lx10 TO Lx0] ))". A null Start or End
                    // becomes 0, and square brackets make both ends inclusive in Lucene syntax.
                    sb.AppendFormat(" SerialNumber_Range: [Lx{0} TO Lx{1}] ", (element.Start ?? 0), (element.End ?? 0));
                    if (i + 1 < range.Count)
                    {
                        sb.Append(" OR ");
                    }
                }
                sb.Append("))");
            }

            return sb;
        }

        public static string GetCorrespondingInformativeIndex(InformativeType informativeType)
        {
            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    return "I4806AIndex";
                case InformativeType.I480_6B:
                    return "I4806BIndex";
                case InformativeType.I480_6C:
                    return "I4806CIndex";
                case InformativeType.I480_6D:
                    return "I4806DIndex";
                case InformativeType.I480_7:
                    return "I4807Index";
                case InformativeType.I480_7A:
                    return "I4807AIndex";
                case InformativeType.I480_7B:
                    return "I4807BIndex";
                case InformativeType.I480_7C:
                    return "I4807CIndex";
                case InformativeType.I480_7D:
                    return "I4807DIndex";
            }

            // Types with no index name, such as All, get an empty string.
            return string.Empty;
        }

        public static InformativeType GetInformativeType(string informativeType)
        {
            // Enum.TryParse here is case-sensitive and also accepts numeric text. Null, empty or
            // unknown names fall back to All.
            if (!System.Enum.TryParse<InformativeType>(informativeType, out InformativeType informativeTypeParsed))
            {
                return InformativeType.All;
            }
            return informativeTypeParsed;
        }
    }
}
