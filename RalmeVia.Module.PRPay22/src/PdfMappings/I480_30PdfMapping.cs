using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
  /// <summary>
  /// Builds the field map for the annual withholding reconciliation form; each key must match a
  /// field name in the PDF template, and a key with no matching field fills nothing.
  /// </summary>
  internal static class I480_30PdfMapping
  {
    /// <summary>
    /// Part1, Part2, Part3 and Preparer are each optional and their fields are simply left out when
    /// null, but Form, PhysicalAddress and the address Zip values are read without null checks.
    /// </summary>
    public static MapDefinitions GetMaps(I480_30Pdf pdf)
    {
      var maps = new MapDefinitions();
      // Only the postal address uses null-conditional access, so a missing postal address prints
      // as ", " plus the zip text, while a missing physical address throws here.
      maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty).Add("EID", pdf.EIN.ToEIN()).Add("CYEAR", pdf.Year).Add("COMPANY", pdf.Name).Add("PHONE", pdf.Phone.PhoneFormat()).Add("IND_CODE", pdf.IndustrialCodeId).Add("NAICS", pdf.NAICSCodeId).Add("MUNI_CODE", pdf.MunicipalCodeId).Add("CONTACTNAME", pdf.ContactName).Add("ADDRESS", pdf.PostalAddress?.Street).Add("ADDRESS2", pdf.PostalAddress?.Urbanization).Add("COMPANYCS", string.Format("{0}, {1} {2}", (object)pdf.PostalAddress?.City, (object)pdf.PostalAddress?.State, (object)pdf.PostalAddress?.Zip.ToZipCode())).Add("PHYSADDRESS", pdf.PhysicalAddress.Street).Add("PHYSADDRESS2", pdf.PhysicalAddress.Urbanization).Add("PHYSCSZ", string.Format("{0}, {1} {2}", (object)pdf.PhysicalAddress.City, (object)pdf.PhysicalAddress.State, (object)pdf.PhysicalAddress.Zip.ToZipCode())).Add("EMAIL", pdf.Email).AddMoney("WITH_ACT48_2013", new decimal?(pdf.Form.ProfesionalAndAdvisorAct48), MoneyMapOptions.NormalMap, (string) null).Add("TOTAL_COUNT", pdf.Form.TotalCount);

      // Lines 14 and 15 map only the amount paid, because those rows carry no withholding field on
      // the form.
      if (pdf.Form.Part1 != null)
      {
        // The percent fields are printed with the default decimal ToString, so a rate of 10
        // appears as "10" and 10.50 as "10.50", with no percent sign or grouping.
        maps.AddMoney("PAID1", new decimal?(pdf.Form.Part1.SalariesWagesCompensations.AmountPaid), (string) null).AddMoney("WITH1", new decimal?(pdf.Form.Part1.SalariesWagesCompensations.TaxWithheld), (string) null).AddMoney("PAID2", new decimal?(pdf.Form.Part1.ServicesRenderedIndependentContractors.AmountPaid), (string) null).AddMoney("WITH2", new decimal?(pdf.Form.Part1.ServicesRenderedIndependentContractors.TaxWithheld), (string) null).AddMoney("PAID3", new decimal?(pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid), (string) null).AddMoney("WITH3", new decimal?(pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld), (string) null).AddMoney("PAID4", new decimal?(pdf.Form.Part1.SaleOfProperty.AmountPaid), (string) null).AddMoney("WITH4", new decimal?(pdf.Form.Part1.SaleOfProperty.TaxWithheld), (string) null).AddMoney("PAID5", new decimal?(pdf.Form.Part1.Dividends10.AmountPaid), (string) null).AddMoney("WITH5", new decimal?(pdf.Form.Part1.Dividends10.TaxWithheld), (string) null).AddMoney("PAID6", new decimal?(pdf.Form.Part1.Dividends15.AmountPaid), (string) null).AddMoney("WITH6", new decimal?(pdf.Form.Part1.Dividends15.TaxWithheld), (string) null).Add("DIVIDENDS_PERC", pdf.Form.DividendsPercent.ToString()).AddMoney("PAID7", new decimal?(pdf.Form.Part1.Dividends.AmountPaid), (string) null).AddMoney("WITH7", new decimal?(pdf.Form.Part1.Dividends.TaxWithheld), (string) null).AddMoney("PAID8", new decimal?(pdf.Form.Part1.Royalties.AmountPaid), (string) null).AddMoney("WITH8", new decimal?(pdf.Form.Part1.Royalties.TaxWithheld), (string) null).Add("ROYALTIES_PERC", pdf.Form.RoyaltiesPercent.ToString()).AddMoney("PAID9", new decimal?(pdf.Form.Part1.RoyaltiesGreater10Pct.AmountPaid), (string) null).AddMoney("WITH9", new decimal?(pdf.Form.Part1.RoyaltiesGreater10Pct.TaxWithheld), (string) null).AddMoney("PAID10", new decimal?(pdf.Form.Part1.Interest.AmountPaid), (string) null).AddMoney("WITH10", new decimal?(pdf.Form.Part1.Interest.TaxWithheld), (string) null).AddMoney("PAID11", new decimal?(pdf.Form.Part1.Rents.AmountPaid), (string) null).AddMoney("WITH11", new decimal?(pdf.Form.Part1.Rents.TaxWithheld), (string) null).AddMoney("PAID12", new decimal?(pdf.Form.Part1.PublicShows.AmountPaid), (string) null).AddMoney("WITH12", new decimal?(pdf.Form.Part1.PublicShows.TaxWithheld), (string) null).AddMoney("PAID13", new decimal?(pdf.Form.Part1.Others.AmountPaid), (string) null).AddMoney("WITH13", new decimal?(pdf.Form.Part1.Others.TaxWithheld), (string) null).AddMoney("PAID14", new decimal?(pdf.Form.Part1.PaymentsForServicesRenderedOutsideOfPuertoRico.AmountPaid), (string) null).AddMoney("PAID15", new decimal?(pdf.Form.Part1.OtherPaymentsNotSubjectWithholding.AmountPaid), (string) null).AddMoney("TOTPAID", new decimal?(pdf.Form.Part1.Total.AmountPaid), (string) null).AddMoney("TOTWITH", new decimal?(pdf.Form.Part1.Total.TaxWithheld), (string) null);
      }

      // Month keys use three-letter prefixes with PD for amount paid and WI for tax withheld;
      // TOTPD and TOTWI are taken from the Total entry rather than summed here, so they are only
      // as consistent as the data supplied.
      if (pdf.Form.Part2 != null)
      {
        // PART2_TOTAL_3 is total withheld minus the dividend withholding, clamped at zero; for
        // example 1,200.00 minus 300.00 gives 900.00, while 200.00 minus 300.00 gives 0.00 rather
        // than a negative amount.
        maps.AddMoney("JANPD", new decimal?(pdf.Form.Part2.January.AmountPaid), (string) null).AddMoney("JANWI", new decimal?(pdf.Form.Part2.January.TaxWithheld), (string) null).AddMoney("FEBPD", new decimal?(pdf.Form.Part2.February.AmountPaid), (string) null).AddMoney("FEBWI", new decimal?(pdf.Form.Part2.February.TaxWithheld), (string) null).AddMoney("MARPD", new decimal?(pdf.Form.Part2.March.AmountPaid), (string) null).AddMoney("MARWI", new decimal?(pdf.Form.Part2.March.TaxWithheld), (string) null).AddMoney("APRPD", new decimal?(pdf.Form.Part2.April.AmountPaid), (string) null).AddMoney("APRWI", new decimal?(pdf.Form.Part2.April.TaxWithheld), (string) null).AddMoney("MAYPD", new decimal?(pdf.Form.Part2.May.AmountPaid), (string) null).AddMoney("MAYWI", new decimal?(pdf.Form.Part2.May.TaxWithheld), (string) null).AddMoney("JUNPD", new decimal?(pdf.Form.Part2.June.AmountPaid), (string) null).AddMoney("JUNWI", new decimal?(pdf.Form.Part2.June.TaxWithheld), (string) null).AddMoney("JULPD", new decimal?(pdf.Form.Part2.July.AmountPaid), (string) null).AddMoney("JULWI", new decimal?(pdf.Form.Part2.July.TaxWithheld), (string) null).AddMoney("AUGPD", new decimal?(pdf.Form.Part2.August.AmountPaid), (string) null).AddMoney("AUGWI", new decimal?(pdf.Form.Part2.August.TaxWithheld), (string) null).AddMoney("SEPPD", new decimal?(pdf.Form.Part2.September.AmountPaid), (string) null).AddMoney("SEPWI", new decimal?(pdf.Form.Part2.September.TaxWithheld), (string) null).AddMoney("OCTPD", new decimal?(pdf.Form.Part2.October.AmountPaid), (string) null).AddMoney("OCTWI", new decimal?(pdf.Form.Part2.October.TaxWithheld), (string) null).AddMoney("NOVPD", new decimal?(pdf.Form.Part2.November.AmountPaid), (string) null).AddMoney("NOVWI", new decimal?(pdf.Form.Part2.November.TaxWithheld), (string) null).AddMoney("DECPD", new decimal?(pdf.Form.Part2.December.AmountPaid), (string) null).AddMoney("DECWI", new decimal?(pdf.Form.Part2.December.TaxWithheld), (string) null).AddMoney("TOTPD", new decimal?(pdf.Form.Part2.Total.AmountPaid), (string) null).AddMoney("TOTWI", new decimal?(pdf.Form.Part2.Total.TaxWithheld), (string) null).AddMoney("PART2_TOTAL_2", new decimal?(pdf.Form.Part2.Dividends106213.TaxWithheld), MoneyMapOptions.NormalMap, (string) null).AddMoney("PART2_TOTAL_3", new decimal?(pdf.Form.Part2.Total.TaxWithheld - pdf.Form.Part2.Dividends106213.TaxWithheld < 0M ? 0M : pdf.Form.Part2.Total.TaxWithheld - pdf.Form.Part2.Dividends106213.TaxWithheld), MoneyMapOptions.NormalMap, (string) null);
      }

      // Null names, EINs and types become empty strings so the fields are cleared instead of being
      // skipped.
      if (pdf.Form.Part3 != null)
      {
        maps.Add("PART3_YEAR", pdf.Year).Add("PART3_BROKER_DEALER_NAME", pdf.Form.Part3.BrokerDealerName ?? "").Add("PART3_EIN", pdf.Form.Part3.Ein?.ToEIN() ?? "").AddMoney("PART3_TRBD_TOTAL_AMOUNT_PAID_SUBJECT_WITHHOLDING", new decimal?(pdf.Form.Part3.Total.AmountPaid), MoneyMapOptions.NormalMap, (string) null).AddMoney("PART3_TRBD_TOTAL_TAX_WITHHELD", new decimal?(pdf.Form.Part3.Total.TaxWithheld), MoneyMapOptions.NormalMap, (string) null);

        // A null itemized list is skipped, and an empty list adds no rows.
        if (pdf.Form.Part3.ItemizedTaxWithheld != null)
        {
          // Row keys are numbered from 1, so item i fills the fields ending in i + 1; the loop has
          // no upper bound, and any items past the rows the template defines produce keys that
          // match no field.
          for (int i = 0; i < pdf.Form.Part3.ItemizedTaxWithheld.Count; i++)
          {
            var item = pdf.Form.Part3.ItemizedTaxWithheld[i];
            int index = i + 1;
            maps.Add(string.Format("PART3_FII_NAME{0}", (object) index), item.FinancialIntermediaryInformationName ?? "").Add(string.Format("PART3_FII_EIN{0}", (object) index), item.FinancialIntermediaryInformationEin?.ToEIN() ?? "").Add(string.Format("PART3_IIE_NAME{0}", (object) index), item.IssuerOrEntityInformationName ?? "").Add(string.Format("PART3_IIE_EIN{0}", (object) index), item.IssuerOrEntityInformationEin?.ToEIN() ?? "").Add(string.Format("PART3_IIE_CUSIP{0}", (object) index), item.IssuerOrEntityInformationCusip ?? "").AddMoney(string.Format("PART3_TRBD_AMOUNT_PAID_SUBJECT_WITHHOLDING{0}", (object) index), new decimal?(item.TaxReportedByBrokerDealerAmountPaidSubjectWithholding), MoneyMapOptions.NormalMap, (string) null).AddMoney(string.Format("PART3_TRBD_TAX_WITHHELD{0}", (object) index), new decimal?(item.TaxReportedByBrokerDealerTaxWithheld), MoneyMapOptions.NormalMap, (string) null).Add(string.Format("PART3_TRBD_TYPE{0}", (object) index), item.TaxReportedByBrokerDealerType ?? "");
          }
        }
      }

      // Both dates depend on SetupPrintDateOnForms; DATE also needs FormDate, while SIGNATURE_DATE
      // uses the current machine date at the moment of mapping.
      maps.Add("DATE", pdf.SetupPrintDateOnForms && pdf.FormDate.HasValue ? pdf.FormDate.Value.ToString("MM/dd/yyyy") : string.Empty).Add("SIGNATURE_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty).Add("CONTACT_NAME", pdf.ContactName).Add("TITLE", pdf.Title).Add("CONTACT_PHONE", pdf.ContactPhone.PhoneFormat());

      if (pdf.Preparer != null)
      {
        // For self-employed preparers the company field repeats the preparer's own name. When PINS
        // or its address is missing, the address still prints the separators, giving "  , ".
        maps.Add("PREPARER_NAME", pdf.Preparer.CompleteName).Add("REGISTRATION_NUMBER", pdf.Preparer.PINS?.RegistrationNo).AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.SelfEmployed).Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName).Add("PREPARER_ADDRESS", string.Format("{0} {1} {2}, {3}", (object) pdf.Preparer.PINS?.PhysicalAddress?.Street, (object) pdf.Preparer.PINS?.PhysicalAddress?.Urbanization, (object) pdf.Preparer.PINS?.PhysicalAddress?.City, (object) pdf.Preparer.PINS?.PhysicalAddress?.State)).Add("PREPARER_ZIP", pdf.Preparer.PINS?.PhysicalAddress?.Zip?.ToZipCode()).Add("PREPARER_PHONE", pdf.Preparer.Phone?.PhoneFormat()).Add("PREPARER_EIN", pdf.Preparer.SSN?.ToEIN()).Add("PREPARER_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty).Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
      }

      return maps;
    }
  }
}
