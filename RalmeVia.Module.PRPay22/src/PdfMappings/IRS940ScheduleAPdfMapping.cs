/*
 * Builds the field map for the Schedule A page of Form 940. It writes the header fields, then a
 * checkbox and a wages, rate and reduction group for each of a fixed list of eight state codes.
 * States in ScheduleA.Items that are not on that list are ignored. It ends with the total credit
 * reduction.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    public static class IRS940ScheduleAPdfMapping
    {
        public static MapDefinitions GetMaps(IRS940ScheduleAPdf pdf)
        {
            // No DefaultMoneyFormat is set here, unlike the other two mappings, so every money
            // value relies on AddSplitMoney's own arguments.
            var maps = new MapDefinitions();

            maps.Add("_SAMPLE", pdf.HasWatermark ? string.Format("{0} {0} {0} {0} {0} ", "SAMPLE") : pdf.eFileMessage ?? string.Empty)
                .Add("YEAR", pdf.IRS940.Year.ToString())
                .Add("EIN1", $"{pdf.IRS940.CompanyInformation.EIN.Substring(0, 2)}")
                .Add("EIN2", $"{pdf.IRS940.CompanyInformation.EIN.Substring(2)}")
                .Add("NAME", pdf.IRS940.CompanyInformation.CompanyName);

            // Null Items skips every state checkbox and field, leaving the header and
            // FUTACREDITREDUCTION. ScheduleA itself is dereferenced unchecked.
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

                // AddStateFields returns the map it was given, so the reassignment keeps the same
                // instance. It relies on the Items null check above.
                maps = AddStateFields(maps, "CA", pdf);
                maps = AddStateFields(maps, "CT", pdf);
                maps = AddStateFields(maps, "IN", pdf);
                maps = AddStateFields(maps, "KY", pdf);
                maps = AddStateFields(maps, "NC", pdf);
                maps = AddStateFields(maps, "NY", pdf);
                maps = AddStateFields(maps, "OH", pdf);
                maps = AddStateFields(maps, "VI", pdf);
            }

            // Written whether or not Items exists.
            maps.AddSplitMoney("FUTACREDITREDUCTION", pdf.IRS940.Form.TotalScheduleA, "DEC", 2);

            return maps;
        }

        /// <summary>
        /// The state code is compared with case-sensitive ==, so "ca" matches neither this lookup
        /// nor the checkbox above. FirstOrDefault uses only the first item for a code that appears
        /// more than once.
        /// </summary>
        private static MapDefinitions AddStateFields(MapDefinitions maps, string state, IRS940ScheduleAPdf pdf)
        {
            var stateData = pdf.IRS940.Form.ScheduleA.Items.FirstOrDefault(c => c.State == state);
            if (stateData == null)
            {
                // An absent state writes only the literal "x .000" into its rate field and leaves
                // wages and reduction unset.
                maps.Add($"RATE_{state}", "x .000");
                return maps;
            }

            // The rate is formatted to three decimals, so 0.3 becomes "0.300".
            maps.AddSplitMoney($"WAGES_{state}", stateData.Wages, "DEC", 2)
                .Add($"RATE_{state}", stateData.Rate.ToString("0.000"))
                .AddSplitMoney($"REDUCTION_{state}", stateData.Reduction, "DEC", 2);

            return maps;
        }
    }
}
