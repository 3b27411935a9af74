/*
 * Converts contractor import text codes to enum values and back. A one-letter exempt code wins
 * over any waiver letter, waiver letters T and P are matched case-insensitively, and retirement
 * plan letters R, C and A map both ways between import text and the contractor entity.
 */
using AutoMapper;
using System;
using System.Linq;
using Nancy.TinyIoc;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Returns true only for exactly one letter from a to l, in either case, after trimming.
        /// For example, " B " becomes "b" and matches, while "m" and "ab" do not.
        /// </summary>
        private static bool HasExemptCode(ContractorTextImportStructure importData)
        {
            if (string.IsNullOrWhiteSpace(importData.ExemptCode))
                return false;

            var trimmedLower = importData.ExemptCode.Trim().ToLower();
            return trimmedLower.Length == 1 && "abcdefghijkl".Contains(trimmedLower);
        }

        private static WaiverType? GetWaiverType(ContractorTextImportStructure importData)
        {
            // The exempt check comes first, so WaiverTypeId "T" still yields null when the exempt
            // code is "c".
            if (HasExemptCode(importData))
                return null;

            if (string.IsNullOrWhiteSpace(importData.WaiverTypeId))
                return null;

            // WaiverTypeId is not trimmed, so " T" falls through to null.
            if (importData.WaiverTypeId.ToUpper() == "T")
                return WaiverType.Total;

            if (importData.WaiverTypeId.ToUpper() == "P")
                return WaiverType.Partial;

            return null;
        }
        
        private static RetirementPlansAndAnnuitiesType? GetRetirementPlansAndAnnuitiesType(ContractorTextImportStructure importData)
        {
            // Case-insensitive, so "r" gives Resident; any other letter gives null.
            switch (importData.RetirementPlansAndAnnuitiesTypeId.ToUpper())
            {
                case "R":
                    return RetirementPlansAndAnnuitiesType.Resident;
                case "C":
                    return RetirementPlansAndAnnuitiesType.NonresidentUSCitizen;
                case "A":
                    return RetirementPlansAndAnnuitiesType.NonresidentAlien;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reverses GetRetirementPlansAndAnnuitiesType. Any value without a letter, such as null,
        /// gives an empty string.
        /// </summary>
        private static string SetRetirementPlansAndAnnuitiesType(Contractor contractor)
        {
            switch (contractor.RetirementPlansAndAnnuitiesTypeId)
            {
                case RetirementPlansAndAnnuitiesType.Resident:
                    return "R";
                case RetirementPlansAndAnnuitiesType.NonresidentUSCitizen:
                    return "C";
                case RetirementPlansAndAnnuitiesType.NonresidentAlien:
                    return "A";
                default:
                    return string.Empty;
            }
        }
    }
}
