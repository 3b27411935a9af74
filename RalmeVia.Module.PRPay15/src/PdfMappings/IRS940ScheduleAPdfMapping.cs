/*
 * Builds the field-name-to-value map that fills the Schedule A PDF from one IRS940 record. The
 * header fields are added first. Only when the Schedule A item list is non-null does it go on to
 * add eight state checkboxes and then call AddStateFields once per state.
 */
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
	public static class IRS940ScheduleAPdfMapping
	{
		public static MapDefinitions GetMaps(IRS940ScheduleAPdf pdf)
		{
			// With HasWatermark set, the text becomes "SAMPLE" five times, each followed by a
			// space. Otherwise it is the shared IRS940Pdf.Watermark, or empty when that is null.
			var maps = new MapDefinitions()
				.Add("_SAMPLE", pdf.HasWatermark ? string.Format("{0} {0} {0} {0} {0} ", "SAMPLE") : IRS940Pdf.Watermark ?? string.Empty)
				.AddSplitString("EID", pdf.IRS940.CompanyInformation.EIN, 1)
				.Add("EIN1", pdf.IRS940.CompanyInformation.EIN.Substring(0, 2))
				.Add("EIN2", pdf.IRS940.CompanyInformation.EIN.Substring(2))
				.Add("NAME", pdf.IRS940.CompanyInformation.CompanyName)
				.Add("COMPANY", pdf.IRS940.CompanyInformation.CompanyName)
				.AddSplitMoney("FUTACREDITREDUCTION", pdf.IRS940.Form.TotalScheduleA, "DEC", 2)
				.Add("YEAR", pdf.IRS940.Year.ToString());

			// This guard must stay in front of AddStateFields, which calls FirstOrDefault on Items
			// without checking for null.
			if (pdf.IRS940.Form.ScheduleA.Items != null)
			{
				maps.AddCheckbox("STATE_CA_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "CA"))
					.AddCheckbox("STATE_CT_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "CT"))
					.AddCheckbox("STATE_IN_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "IN"))
					.AddCheckbox("STATE_KY_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "KY"))
					.AddCheckbox("STATE_NC_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "NC"))
					.AddCheckbox("STATE_NY_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "NY"))
					.AddCheckbox("STATE_OH_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "OH"))
					.AddCheckbox("STATE_VI_Y", pdf.IRS940.Form.ScheduleA.Items.Exists(c => c.State == "VI"));

				maps = AddStateFields(maps, "CA", pdf);
				maps = AddStateFields(maps, "CT", pdf);
				maps = AddStateFields(maps, "IN", pdf);
				maps = AddStateFields(maps, "KY", pdf);
				maps = AddStateFields(maps, "NC", pdf);
				maps = AddStateFields(maps, "NY", pdf);
				maps = AddStateFields(maps, "OH", pdf);
				maps = AddStateFields(maps, "VI", pdf);
			}

			return maps;
		}

		/// <summary>
		/// Adds the wages, rate and reduction fields for one state code to the same maps instance
		/// and returns it for chaining.
		/// </summary>
		private static MapDefinitions AddStateFields(MapDefinitions maps, string state, IRS940ScheduleAPdf pdf)
		{
			// When the list holds more than one item with the same state code, only the first is
			// mapped.
			var item = pdf.IRS940.Form.ScheduleA.Items.FirstOrDefault(c => c.State == state);
			if (item == null)
			{
				// A state with no item gets only the placeholder rate text. Its wages and
				// reduction fields are left out of the map.
				maps.Add($"RATE_{state}", "x .000");
				return maps;
			}

			maps.AddSplitMoney($"WAGES_{state}", item.Wages, "DEC", 2)
				.Add($"RATE_{state}", item.Rate.ToString("0.000"))
				.AddSplitMoney($"REDUCTION_{state}", item.Reduction, "DEC", 2);

			return maps;
		}
	}
}
