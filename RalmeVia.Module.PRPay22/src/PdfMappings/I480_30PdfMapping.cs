/*
 * Builds the named entries that fill an I480_30 PDF from one I480_30Pdf object and returns them as
 * a single MapDefinitions. Header, contact and address entries are always added. Parts 1, 2 and 3
 * of the form are each added only when that part is not null, so a missing part leaves its entries
 * out entirely instead of blanking them. Part 3 also adds one numbered group of entries per
 * itemized row. Signature and preparer entries are added last, and the preparer block only when a
 * preparer is attached.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
  internal static class I480_30PdfMapping
  {
    public static MapDefinitions GetMaps(I480_30Pdf pdf)
    {
      var maps = new MapDefinitions();
      // Each Add and AddMoney returns the same maps instance, which is what lets one chained
      // statement register every header entry. The postal address uses null-conditional access, so
      // a null PostalAddress yields null street and urbanization entries and COMPANYCS formats as
      // a comma followed by two spaces. The physical address and its Zip are dereferenced
      // directly. WITH_ACT48_2013 is the only header amount passed MoneyMapOptions.NormalMap.
      maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty).Add("EID", pdf.EIN.ToEIN()).Add("CYEAR", pdf.Year).Add("COMPANY", pdf.Name).Add("PHONE", pdf.Phone.PhoneFormat()).Add("IND_CODE", pdf.IndustrialCodeId).Add("NAICS", pdf.NAICSCodeId).Add("MUNI_CODE", pdf.MunicipalCodeId).Add("CONTACTNAME", pdf.ContactName).Add("ADDRESS", pdf.PostalAddress?.Street).Add("ADDRESS2", pdf.PostalAddress?.Urbanization).Add("COMPANYCS", string.Format("{0}, {1} {2}", pdf.PostalAddress?.City, pdf.PostalAddress?.State, pdf.PostalAddress?.Zip.ToZipCode())).Add("PHYSADDRESS", pdf.PhysicalAddress.Street).Add("PHYSADDRESS2", pdf.PhysicalAddress.Urbanization).Add("PHYSCSZ", string.Format("{0}, {1} {2}", pdf.PhysicalAddress.City, pdf.PhysicalAddress.State, pdf.PhysicalAddress.Zip.ToZipCode())).Add("EMAIL", pdf.Email).AddMoney("WITH_ACT48_2013", pdf.Form.ProfesionalAndAdvisorAct48, MoneyMapOptions.NormalMap).Add("TOTAL_COUNT", pdf.Form.TotalCount);

      if (pdf.Form.Part1 != null)
      {
        maps.AddMoney("PAID1", pdf.Form.Part1.SalariesWagesCompensations.AmountPaid).AddMoney("WITH1", pdf.Form.Part1.SalariesWagesCompensations.TaxWithheld).AddMoney("PAID2", pdf.Form.Part1.ServicesRenderedIndependentContractors.AmountPaid).AddMoney("WITH2", pdf.Form.Part1.ServicesRenderedIndependentContractors.TaxWithheld).AddMoney("PAID3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid).AddMoney("WITH3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld).AddMoney("PAID4", pdf.Form.Part1.SaleOfProperty.AmountPaid).AddMoney("WITH4", pdf.Form.Part1.SaleOfProperty.TaxWithheld).AddMoney("PAID5", pdf.Form.Part1.Dividends10.AmountPaid).AddMoney("WITH5", pdf.Form.Part1.Dividends10.TaxWithheld).AddMoney("PAID6", pdf.Form.Part1.Dividends15.AmountPaid).AddMoney("WITH6", pdf.Form.Part1.Dividends15.TaxWithheld).Add("DIVIDENDS_PERC", pdf.Form.DividendsPercent.ToString()).AddMoney("PAID7", pdf.Form.Part1.Dividends.AmountPaid).AddMoney("WITH7", pdf.Form.Part1.Dividends.TaxWithheld).AddMoney("PAID8", pdf.Form.Part1.Royalties.AmountPaid).AddMoney("WITH8", pdf.Form.Part1.Royalties.TaxWithheld).Add("ROYALTIES_PERC", pdf.Form.RoyaltiesPercent.ToString()).AddMoney("PAID9", pdf.Form.Part1.RoyaltiesGreater10Pct.AmountPaid).AddMoney("WITH9", pdf.Form.Part1.RoyaltiesGreater10Pct.TaxWithheld).AddMoney("PAID10", pdf.Form.Part1.Interest.AmountPaid).AddMoney("WITH10", pdf.Form.Part1.Interest.TaxWithheld).AddMoney("PAID11", pdf.Form.Part1.Rents.AmountPaid).AddMoney("WITH11", pdf.Form.Part1.Rents.TaxWithheld).AddMoney("PAID12", pdf.Form.Part1.PublicShows.AmountPaid).AddMoney("WITH12", pdf.Form.Part1.PublicShows.TaxWithheld).AddMoney("PAID13", pdf.Form.Part1.Others.AmountPaid).AddMoney("WITH13", pdf.Form.Part1.Others.TaxWithheld).AddMoney("PAID14", pdf.Form.Part1.PaymentsForServicesRenderedOutsideOfPuertoRico.AmountPaid).AddMoney("PAID15", pdf.Form.Part1.OtherPaymentsNotSubjectWithholding.AmountPaid).AddMoney("TOTPAID", pdf.Form.Part1.Total.AmountPaid).AddMoney("TOTWITH", pdf.Form.Part1.Total.TaxWithheld);
      }

      if (pdf.Form.Part2 != null)
      {
        // PART2_TOTAL_3 is the total withheld minus the Dividends106213 withholding, floored at
        // zero. For example, a total of 700 and a dividends figure of 200 gives 500. A total of
        // 500 and a dividends figure of 700 gives -200, which is mapped as 0. PART2_TOTAL_2
        // carries the Dividends106213 withholding itself.
        maps.AddMoney("JANPD", pdf.Form.Part2.January.AmountPaid).AddMoney("JANWI", pdf.Form.Part2.January.TaxWithheld).AddMoney("FEBPD", pdf.Form.Part2.February.AmountPaid).AddMoney("FEBWI", pdf.Form.Part2.February.TaxWithheld).AddMoney("MARPD", pdf.Form.Part2.March.AmountPaid).AddMoney("MARWI", pdf.Form.Part2.March.TaxWithheld).AddMoney("APRPD", pdf.Form.Part2.April.AmountPaid).AddMoney("APRWI", pdf.Form.Part2.April.TaxWithheld).AddMoney("MAYPD", pdf.Form.Part2.May.AmountPaid).AddMoney("MAYWI", pdf.Form.Part2.May.TaxWithheld).AddMoney("JUNPD", pdf.Form.Part2.June.AmountPaid).AddMoney("JUNWI", pdf.Form.Part2.June.TaxWithheld).AddMoney("JULPD", pdf.Form.Part2.July.AmountPaid).AddMoney("JULWI", pdf.Form.Part2.July.TaxWithheld).AddMoney("AUGPD", pdf.Form.Part2.August.AmountPaid).AddMoney("AUGWI", pdf.Form.Part2.August.TaxWithheld).AddMoney("SEPPD", pdf.Form.Part2.September.AmountPaid).AddMoney("SEPWI", pdf.Form.Part2.September.TaxWithheld).AddMoney("OCTPD", pdf.Form.Part2.October.AmountPaid).AddMoney("OCTWI", pdf.Form.Part2.October.TaxWithheld).AddMoney("NOVPD", pdf.Form.Part2.November.AmountPaid).AddMoney("NOVWI", pdf.Form.Part2.November.TaxWithheld).AddMoney("DECPD", pdf.Form.Part2.December.AmountPaid).AddMoney("DECWI", pdf.Form.Part2.December.TaxWithheld).AddMoney("TOTPD", pdf.Form.Part2.Total.AmountPaid).AddMoney("TOTWI", pdf.Form.Part2.Total.TaxWithheld).AddMoney("PART2_TOTAL_2", pdf.Form.Part2.Dividends106213.TaxWithheld, MoneyMapOptions.NormalMap).AddMoney("PART2_TOTAL_3", pdf.Form.Part2.Total.TaxWithheld - pdf.Form.Part2.Dividends106213.TaxWithheld < 0M ? 0M : pdf.Form.Part2.Total.TaxWithheld - pdf.Form.Part2.Dividends106213.TaxWithheld, MoneyMapOptions.NormalMap);
      }

      if (pdf.Form.Part3 != null)
      {
        // Missing Part 3 names, EINs and types are replaced with empty strings through ?? "", so
        // these entries are always present once Part3 exists.
        maps.Add("PART3_YEAR", pdf.Year).Add("PART3_BROKER_DEALER_NAME", pdf.Form.Part3.BrokerDealerName ?? "").Add("PART3_EIN", pdf.Form.Part3.Ein?.ToEIN() ?? "").AddMoney("PART3_TRBD_TOTAL_AMOUNT_PAID_SUBJECT_WITHHOLDING", pdf.Form.Part3.Total.AmountPaid, MoneyMapOptions.NormalMap).AddMoney("PART3_TRBD_TOTAL_TAX_WITHHELD", pdf.Form.Part3.Total.TaxWithheld, MoneyMapOptions.NormalMap);

        if (pdf.Form.Part3.ItemizedTaxWithheld != null)
        {
          // Each itemized row adds eight entries whose names end in a 1-based suffix. The row at
          // position 0 fills PART3_FII_NAME1 and the rest of group 1. The loop has no upper bound
          // beyond the list's Count.
          for (int i = 0; i < pdf.Form.Part3.ItemizedTaxWithheld.Count; i++)
          {
            var item = pdf.Form.Part3.ItemizedTaxWithheld[i];
            int index = i + 1;
            maps.Add(string.Format("PART3_FII_NAME{0}", index), item.FinancialIntermediaryInformationName ?? "").Add(string.Format("PART3_FII_EIN{0}", index), item.FinancialIntermediaryInformationEin?.ToEIN() ?? "").Add(string.Format("PART3_IIE_NAME{0}", index), item.IssuerOrEntityInformationName ?? "").Add(string.Format("PART3_IIE_EIN{0}", index), item.IssuerOrEntityInformationEin?.ToEIN() ?? "").Add(string.Format("PART3_IIE_CUSIP{0}", index), item.IssuerOrEntityInformationCusip ?? "").AddMoney(string.Format("PART3_TRBD_AMOUNT_PAID_SUBJECT_WITHHOLDING{0}", index), item.TaxReportedByBrokerDealerAmountPaidSubjectWithholding, MoneyMapOptions.NormalMap).AddMoney(string.Format("PART3_TRBD_TAX_WITHHELD{0}", index), item.TaxReportedByBrokerDealerTaxWithheld, MoneyMapOptions.NormalMap).Add(string.Format("PART3_TRBD_TYPE{0}", index), item.TaxReportedByBrokerDealerType ?? "");
          }
        }
      }

      // DATE needs both the setup flag and a FormDate. SIGNATURE_DATE uses the current local clock
      // when the mapping runs, not FormDate, so regenerating the PDF on another day changes it. In
      // .NET custom date formats, "/" is replaced by the current culture's date separator.
      maps.Add("DATE", pdf.SetupPrintDateOnForms && pdf.FormDate.HasValue ? pdf.FormDate.Value.ToString("MM/dd/yyyy") : string.Empty).Add("SIGNATURE_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty).Add("CONTACT_NAME", pdf.ContactName).Add("TITLE", pdf.Title).Add("CONTACT_PHONE", pdf.ContactPhone.PhoneFormat());

      if (pdf.Preparer != null)
      {
        // For a self-employed preparer, the checkbox is set and the company-name field shows the
        // preparer's own complete name. Otherwise it shows CompanyName. When PINS or its address
        // is null, PREPARER_ADDRESS still formats, producing only spaces and a comma. PREPARER_EIN
        // is built from the preparer's SSN.
        maps.Add("PREPARER_NAME", pdf.Preparer.CompleteName).Add("REGISTRATION_NUMBER", pdf.Preparer.PINS?.RegistrationNo).AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.SelfEmployed).Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == RalmeVia.Module.PRPay22.Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName).Add("PREPARER_ADDRESS", string.Format("{0} {1} {2}, {3}", pdf.Preparer.PINS?.PhysicalAddress?.Street, pdf.Preparer.PINS?.PhysicalAddress?.Urbanization, pdf.Preparer.PINS?.PhysicalAddress?.City, pdf.Preparer.PINS?.PhysicalAddress?.State)).Add("PREPARER_ZIP", pdf.Preparer.PINS?.PhysicalAddress?.Zip?.ToZipCode()).Add("PREPARER_PHONE", pdf.Preparer.Phone?.PhoneFormat()).Add("PREPARER_EIN", pdf.Preparer.SSN?.ToEIN()).Add("PREPARER_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty).Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
      }

      return maps;
    }
  }
}
