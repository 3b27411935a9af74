/*
 * Turns one I480_5Pdf instance into a MapDefinitions of form field names and their text, checkbox
 * or money values by chaining Add, AddCheckbox and AddMoney calls on one new map, which GetMaps
 * then returns. Most values are copied from the instance, some are derived from it, and the year
 * field is fixed at 2015.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_5PdfMapping
    {
        /// <summary>
        /// The amended day, month and year fields stay empty unless Amended is true and AmendedDate
        /// has a value.
        /// </summary>
        public static MapDefinitions GetMaps(I480_5Pdf pdf)
        {
            var mapDefinitions = new MapDefinitions();
            // Each checkbox is set by an equality test. EntityTypeId 0 checks the estate box and 1
            // to 4 each check one other box, so any other value leaves all five unchecked; the
            // informative-type boxes work the same way. For the amended date, day 7 and month 3
            // give "07" and "03", and the year gives its last two digits. The address reads
            // "{street} {urbanization} {city}, {state} " with a trailing space, and it has a
            // double space when urbanization is empty.
            mapDefinitions
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty) // DO NOT REMOVE
                .Add("CYEAR", "2015")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("ConfirmationNumber", pdf.ConfirmationNumber)
                .AddCheckbox("TypeIndividual", pdf.EntityTypeId == 1)
                .AddCheckbox("TypePartnership", pdf.EntityTypeId == 2)
                .AddCheckbox("TypeCorporation", pdf.EntityTypeId == 3)
                .AddCheckbox("TypeOther", pdf.EntityTypeId == 4)
                .AddCheckbox("TypeEstate", pdf.EntityTypeId == 0)
                .Add("EIN", pdf.EIN)
                .Add("Name", pdf.Name)
                .Add("Address", string.Format("{0} {1} {2}, {3} ", pdf.Address.Street, pdf.Address.Urbanization, pdf.Address.City, pdf.Address.State))
                .Add("ZipCode", pdf.Address.Zip.ToZipCode())
                .Add("DocumentCount", pdf.DocumentCount.ToString())
                .AddMoney("AmountWithheld", pdf.AmountWithheld, null)
                .AddMoney("TotalAmountPaid", pdf.TotalAmountPaid, null)
                .AddCheckbox("480_6A", pdf.InformativeType == InformativeType.I480_6A)
                .AddCheckbox("480_6B", pdf.InformativeType == InformativeType.I480_6B)
                .AddCheckbox("480_6C", pdf.InformativeType == InformativeType.I480_6C)
                .AddCheckbox("480_6D", pdf.InformativeType == InformativeType.I480_6D)
                .AddCheckbox("480_7", pdf.InformativeType == InformativeType.I480_7)
                .AddCheckbox("480_7A", pdf.InformativeType == InformativeType.I480_7A)
                .AddCheckbox("480_7B", pdf.InformativeType == InformativeType.I480_7B)
                .AddCheckbox("480_7C", pdf.InformativeType == InformativeType.I480_7C)
                .AddCheckbox("480_7D", pdf.InformativeType == InformativeType.I480_7D)
                .Add("SignatureDate", pdf.SignatureDate.ToString("MM/dd/yyyy"))
                .Add("SignatureTitle", pdf.SignatureTitle);

            return mapDefinitions;
        }
    }
}
