/*
 * Reads a contractor import record to decide its waiver type: a single-letter exempt code
 * suppresses any waiver, otherwise "T" or "P" in the waiver field maps to total or partial.
 */
using System;
using System.Linq;
using AutoMapper;
using Nancy.TinyIoc;
using RalmeVia.Module.PRPay16.Core.Jobs;
using RalmeVia.Core.Jobs.Infrastructure;
using RalmeVia.Module.PRPay15.Data.FileStructure;
using RalmeVia.Module.PRPay16.Core.Commands;
using RalmeVia.Module.PRPay16.Data.Concrete;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Enums;
using RalmeVia.Module.PRPay16.Data.FileStructure;

namespace RalmeVia.Module.PRPay16.Mappings
{
	public static partial class AutoMapperConfig
	{
		private static bool HasExemptCode( ContractorTextImportStructure importData )
		{
			if ( string.IsNullOrWhiteSpace( importData.ExemptCode ) )
			{
				return false;
			}

			// Trimmed and lowered, so " B " counts as exempt.
			var exemptCode = importData.ExemptCode.Trim().ToLower();
			const string exemptCodes = "abcdefghijkl";

			// Only one character may pass; "ab" fails even though both letters are listed.
			return exemptCode.Length == 1
				&& exemptCode.Any( c => exemptCodes.Contains( c ) )
				;
		}

		private static WaiverType? GetWaiverType( ContractorTextImportStructure importData )
		{
			if ( HasExemptCode( importData ) || String.IsNullOrWhiteSpace( importData.WaiverTypeId ) )
				return null;

			// The waiver field is not trimmed, so " t" yields null.
			if ( importData.WaiverTypeId.ToUpper() == "T" )
				return WaiverType.Total;

			if ( importData.WaiverTypeId.ToUpper() == "P" )
				return WaiverType.Partial;

			return null;
		}
	}
}
