/*
 * Maps an imported contractor record's waiver fields to a waiver type, where a single-letter
 * exempt code from a to l overrides the waiver id and yields none.
 */
namespace RalmeVia.Module.PRPay17.Mappings {
	using System;
	using System.Linq;
	using AutoMapper;
	using Data.Messages.Commands;
	using RalmeVia.Module.PRPay17.Data.Enums;
	using RalmeVia.Module.PRPay17.Data.FileStructure;
	using Policies;
	using simplyCQRS;

	public static partial class AutoMapperConfig {
		#region Methods 

		private static bool HasExemptCode(ContractorTextImportStructure importData) {
			if (string.IsNullOrWhiteSpace(importData.ExemptCode)) {
				return false;
			}

			var exemptCode = importData.ExemptCode.Trim().ToLower();
			// Trimming and lowercasing first lets " C " count, while a longer code such as "ab"
			// counts as no exemption.
			if (exemptCode.Length == 1) {
				return exemptCode.Any(c => "abcdefghijkl".Contains(c));
			}
			return false;
		}

		private static WaiverType? GetWaiverType(ContractorTextImportStructure importData) {
			if (HasExemptCode(importData) || string.IsNullOrWhiteSpace(importData.WaiverTypeId)) {
				return null;
			}

			// Upper-casing makes the match case-insensitive, so "t" also gives Total; any id other
			// than T or P gives null.
			if (importData.WaiverTypeId.ToUpper() == "T") {
				return WaiverType.Total;
			}

			if (importData.WaiverTypeId.ToUpper() == "P") {
				return WaiverType.Partial;
			}

			return null;
		}

		#endregion Methods
	}
}
