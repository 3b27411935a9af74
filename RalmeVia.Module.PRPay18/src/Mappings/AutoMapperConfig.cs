/*
 * Contractor import records are checked for a single-letter exempt code, and only records without
 * one have their waiver letter mapped to a WaiverType.
 */
using System.Linq;
using AutoMapper;
using Nancy.TinyIoc;
using RalmeVia.Data.Queries.EagerLoadQueries;
using RalmeVia.Models.Configuration;
using RalmeVia.Models.Maps.Class;
using RalmeVia.Models.Maps.Client;
using RalmeVia.Models.Maps.Subscription;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models.ViewModels.Expense;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Data.FileStructure;
using RalmeVia.Module.PRPay18.Helpers;
using RalmeVia.Module.PRPay18.Models.ViewModels.Payee;
using RalmeVia.Module.PRPay18.Models.ViewModels.Smartpay;

namespace RalmeVia.Module.PRPay18.Mappings {
    public static partial class AutoMapperConfig {
        /// <summary>
        /// True only when the trimmed, lowercased code is one character from a to l; " C " gives
        /// "c" and matches, while "m" or "ab" do not.
        /// </summary>
        private static bool HasExemptCode(ContractorTextImportStructure importData) {
            if (string.IsNullOrWhiteSpace(importData.ExemptCode)) {
                return false;
            }

            var exemptCode = importData.ExemptCode.Trim().ToLower();

            if (exemptCode.Length == 1) {
                return exemptCode.Any(c => "abcdefghijkl".Contains(c));
            }

            return false;
        }

        private static WaiverType? GetWaiverType(ContractorTextImportStructure importData) {
            // An exempt code wins, so such records get no waiver type even when WaiverTypeId is
            // set.
            if (HasExemptCode(importData) || string.IsNullOrWhiteSpace(importData.WaiverTypeId)) {
                return null;
            }

            // Case is ignored but spaces are not, so "t" maps to Total while " T" returns null.
            if (importData.WaiverTypeId.ToUpper() == "T") {
                return WaiverType.Total;
            } else if (importData.WaiverTypeId.ToUpper() == "P") {
                return WaiverType.Partial;
            }

            return null;
        }
    }
}
