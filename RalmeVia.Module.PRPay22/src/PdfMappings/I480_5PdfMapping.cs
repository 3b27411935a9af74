/*
 * Builds the entries for an I480_5 summary PDF in a single chained expression and returns them.
 * Each checkbox group is driven by comparing one property against a fixed list of values. Money
 * entries rely on the default format set on the map first. The year is fixed at 2022, and the
 * signature date is always printed.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings 
{
  internal static class I480_5PdfMapping
  {
    public static MapDefinitions GetMaps(Entities.I480_5Pdf pdf)
    {
      var maps = new MapDefinitions();
      // This is set before any AddMoney call in the chain. As a .NET custom numeric format,
      // "#,##0.00" renders 1234.5 as "1,234.50".
      maps.DefaultMoneyFormat = "#,##0.00";

      // The three amended-date parts are blank unless the form is amended and carries a date. For
      // an amended date of March 7, 2022, they map to "07", "03" and "22". Each entity-type
      // checkbox is checked by comparing EntityTypeId with its enum value, except TypeEstate,
      // which is checked when the id is 0. The address string keeps a trailing space, and an empty
      // urbanization leaves a double space. SignatureDate is formatted directly, with no setup
      // flag involved.
      return maps
        .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
        .Add("CYEAR", "2022")
        .AddCheckbox("Amended", pdf.Amended)
        .Add("AmendedDay", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Day.ToString("00"))
        .Add("AmendedMonth", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.Month.ToString("00"))
        .Add("AmendedYear", !pdf.Amended || !pdf.AmendedDate.HasValue ? string.Empty : pdf.AmendedDate.Value.ToString("yy"))
        .Add("ConfirmationNumber", pdf.ConfirmationNumber)
        .AddCheckbox("TypeIndividual", pdf.EntityTypeId == (int) EntityType.Individual)
        .AddCheckbox("TypePartnership", pdf.EntityTypeId == (int) EntityType.Partnership)
        .AddCheckbox("TypeCorporation", pdf.EntityTypeId == (int) EntityType.Corporation)
        .AddCheckbox("TypeOther", pdf.EntityTypeId == (int) EntityType.Other)
        .AddCheckbox("TypeEstate", pdf.EntityTypeId == 0)
        .Add("EIN", pdf.EIN)
        .Add("Name", pdf.Name)
        .Add("Address", $"{pdf.Address.Street} {pdf.Address.Urbanization} {pdf.Address.City}, {pdf.Address.State} ")
        .Add("ZipCode", pdf.Address.Zip?.ToZipCode())
        .Add("DocumentCount", pdf.DocumentCount.ToString())
        .AddMoney("AmountWithheld", pdf.AmountWithheld)
        .AddMoney("TotalAmountPaid", pdf.TotalAmountPaid)
        .AddMoney("PenaltyWithheld", pdf.PenaltyWithheld)
        .AddCheckbox("480_6A", pdf.InformativeType == Data.Enums.InformativeType.I480_6A)
        .AddCheckbox("480_6B", pdf.InformativeType == Data.Enums.InformativeType.I480_6B)
        .AddCheckbox("480_6C", pdf.InformativeType == Data.Enums.InformativeType.I480_6C)
        .AddCheckbox("480_6D", pdf.InformativeType == Data.Enums.InformativeType.I480_6D)
        .AddCheckbox("480_6G", pdf.InformativeType == Data.Enums.InformativeType.I480_6G)
        .AddCheckbox("480_6SP", pdf.InformativeType == Data.Enums.InformativeType.I480_6SP)
        .AddCheckbox("480_7", pdf.InformativeType == Data.Enums.InformativeType.I480_7)
        .AddCheckbox("480_7A", pdf.InformativeType == Data.Enums.InformativeType.I480_7A)
        .AddCheckbox("480_7B", pdf.InformativeType == Data.Enums.InformativeType.I480_7B)
        .AddCheckbox("480_7C", pdf.InformativeType == Data.Enums.InformativeType.I480_7C)
        .AddCheckbox("480_7D", pdf.InformativeType == Data.Enums.InformativeType.I480_7D)
        .AddCheckbox("480_7E", pdf.InformativeType == Data.Enums.InformativeType.I480_7E)
        .AddCheckbox("480_7F", pdf.InformativeType == Data.Enums.InformativeType.I480_7F)
        .AddCheckbox("480_7G", pdf.InformativeType == Data.Enums.InformativeType.I480_7G)
        .Add("SignatureDate", pdf.SignatureDate.ToString("MM/dd/yyyy"))
        .Add("SignatureTitle", pdf.SignatureTitle);
    }
  }
}
