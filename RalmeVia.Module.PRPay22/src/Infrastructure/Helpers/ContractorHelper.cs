/*
 * Maps contractor enums to the text codes written in output, and checks two digits inside an
 * alternate id against fixed accepted ranges. CompanyHelper's payee classification calls
 * AlternateIdValidation.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    internal class ContractorHelper
    {
        public static string GetRetirementPlansAndAnnuitiesTypeId(RetirementPlansAndAnnuitiesType? retirementPlansAndAnnuitiesTypeId)
        {
            // Resident, NonresidentUSCitizen and NonresidentAlien give "1", "2" and "3". Null or
            // any other value gives an empty string.
            switch (retirementPlansAndAnnuitiesTypeId)
            {
                case RetirementPlansAndAnnuitiesType.Resident:
                    return "1";
                case RetirementPlansAndAnnuitiesType.NonresidentUSCitizen:
                    return "2";
                case RetirementPlansAndAnnuitiesType.NonresidentAlien:
                    return "3";
                default:
                    return string.Empty;
            }
        }

        public static string GetContractorTypeNumber(ContractorType? contractorTypeId)
        {
            // Only Individual gives "1"; Company, null and any other value give "2". This is the
            // reverse of CompanyHelper.GetTypeIdPayee, where Company is 1.
            return contractorTypeId == ContractorType.Individual ? "1" : "2";
        }

        public static bool AlternateIdValidation(string alternateId)
        {
            var itinValidationRanges = new List<List<int>>
            {
                new List<int>{ 50, 65 }, //50-65
                new List<int>{ 70, 88 }, //70-88
                new List<int>{ 90, 92 }, //90-92
                new List<int>{ 94, 99 }  //94-99
            };

            // Reads the fourth and fifth characters as a number, so the id needs at least five
            // characters with digits there, or Substring and int.Parse throw. For "912701234" the
            // number is 70, inside 70-88, so the result is true. Values 66-69, 89 and 93 fall
            // between the ranges and return false.
            var numValue = int.Parse(alternateId.Substring(3, 2));
            if (numValue < 50 || numValue > 99) return false;

            foreach (var rangeInternal in itinValidationRanges)
            {
                for (var i = rangeInternal[0]; i <= rangeInternal[1]; i++)
                {
                    if (numValue == i) return true;
                }
            }

            return false;
        }
    }
}
