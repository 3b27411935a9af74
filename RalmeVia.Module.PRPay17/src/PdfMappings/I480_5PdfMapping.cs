/*
 * Builds the field map for the I480_5 PDF from an I480_5Pdf object in one chained pass of text,
 * checkbox and money entries, and returns a new map on each call.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class I480_5PdfMapping
    {
        public static MapDefinitions GetMaps(I480_5Pdf pdf)
        {
            var map = new MapDefinitions();
            // CYEAR is the fixed text "2017", not read from pdf. The amended date is split into a
            // two-digit day, month and year ("yy"), so day 5 becomes "05"; all three are empty
            // unless Amended is set and AmendedDate has a value. EntityTypeId 0 checks TypeEstate
            // and 1 to 4 the other types, while any other id leaves every type box false. EIN goes
            // in as stored, with no ToEIN. Address must be non-null, and its text ends with a
            // space. InformativeType sets at most one of the nine informative checkboxes.
            map.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2017")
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
                .Add("Address", $"{pdf.Address.Street} {pdf.Address.Urbanization} {pdf.Address.City}, {pdf.Address.State} ")
                .Add("ZipCode", pdf.Address.Zip?.ToZipCode())
                .Add("DocumentCount", pdf.DocumentCount.ToString())
                .AddMoney("AmountWithheld", pdf.AmountWithheld)
                .AddMoney("TotalAmountPaid", pdf.TotalAmountPaid)
                .AddCheckbox("480_6A", pdf.InformativeType == Data.Enums.InformativeType.I480_6A)
                .AddCheckbox("480_6B", pdf.InformativeType == Data.Enums.InformativeType.I480_6B)
                .AddCheckbox("480_6C", pdf.InformativeType == Data.Enums.InformativeType.I480_6C)
                .AddCheckbox("480_6D", pdf.InformativeType == Data.Enums.InformativeType.I480_6D)
                .AddCheckbox("480_7", pdf.InformativeType == Data.Enums.InformativeType.I480_7)
                .AddCheckbox("480_7A", pdf.InformativeType == Data.Enums.InformativeType.I480_7A)
                .AddCheckbox("480_7B", pdf.InformativeType == Data.Enums.InformativeType.I480_7B)
                .AddCheckbox("480_7C", pdf.InformativeType == Data.Enums.InformativeType.I480_7C)
                .AddCheckbox("480_7D", pdf.InformativeType == Data.Enums.InformativeType.I480_7D)
                .Add("SignatureDate", pdf.SignatureDate.ToString("MM/dd/yyyy"))
                .Add("SignatureTitle", pdf.SignatureTitle);
            return map;
        }
    }
}
