/*
 * Builds search strings and index names for serial-number and informative-return lookups, and
 * parses informative type names. The Lucene query selects a company's documents that have a
 * nonzero serial number and fall in none of the given ranges; the other two helpers map between
 * InformativeType values and strings.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Extensions;
using RalmeVia.Module.PRPay17.Models;
using System.Collections.Generic;
using System.Text;

namespace RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2
{
    public static class QueryHelper
    {

        /// <summary>
        /// Returns the builder rather than a string so callers can append further clauses.
        /// </summary>
        public static StringBuilder GetSerialNumberRangeLuceneQuery(string companyId, List<SerialNumberModel> range)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("CompanyId: {0} AND NOT SerialNumber: 0 ", companyId);
            // With an empty list only the company and nonzero-serial clauses remain; a null list
            // fails at Count.
            if (range.Count > 0)
            {
                sb.Append("AND NOT ((");

                for (var index = 0; index < range.Count; index++)
                {
                    var serialNumberRange = range[index];
                    // A null Start or End becomes 0, so for company c1 and ranges 1-5 and 10-null
                    // the query ends with AND NOT (( SerialNumber_Range: [Lx1 TO Lx5]  OR
                    // SerialNumber_Range: [Lx10 TO Lx0] )).
                    sb.AppendFormat(" SerialNumber_Range: [Lx{0} TO Lx{1}] ", (serialNumberRange.Start ?? 0),
                                    (serialNumberRange.End ?? 0));
                    //If there are more elements ahead append an OR case
                    if (index + 1 < range.Count)
                        sb.Append(" OR ");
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
                default:
                    // Types without their own index here, such as I480_6AB, I480_6B1 or All, get
                    // an empty string.
                    return string.Empty;
            }
        }

        public static InformativeType GetInformativeType(string informativeType)
        {
            InformativeType inType;
            // TryParse is case-sensitive here, so 'i480_6a' falls back to All, while a numeric
            // string parses to that underlying value even when no member has it.
            if(!System.Enum.TryParse(informativeType, out inType))
                return InformativeType.All;

            return inType;
        }
    }
}
