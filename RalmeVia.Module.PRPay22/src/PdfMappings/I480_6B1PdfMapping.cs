/*
 * Builds the named-field map for a yearly withholding summary PDF from an I480_6B1Pdf. It adds
 * filer header fields first, then optional blocks for three form parts. GetMaps is the only entry
 * point: it creates one MapDefinitions and chains Add and AddMoney calls on it, each returning the
 * same map. A part's fields are added only when that part object is non-null, so a missing part
 * leaves all of its field names out of the map. Part 3 also adds one numbered group of fields for
 * each itemized row before the map is returned to the caller.
 */
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using PdfEngine;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    static class I480_6B1PdfMapping
    {
        /// <summary>
        /// The caller must pass a pdf whose PostalAddress and Form are non-null, since both are
        /// dereferenced without a check; Phone, PhysicalAddress and FormDate may be null because
        /// they are read through ?. chains.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6B1Pdf pdf)
        {
            // The pattern "#,##0.00" groups thousands and keeps two decimals, so 1234.5 renders as
            // 1,234.50 and 0 as 0.00.
            var maps = new MapDefinitions
                {
                    DefaultMoneyFormat = "#,##0.00"
                };

            // When PhysicalAddress is null every ?. chain yields null, and string.Format turns
            // null arguments into empty text, so PHYSCSZ becomes a comma and spaces rather than
            // null; COMPANYCS keeps its comma the same way. DATE uses MM/dd/yyyy, so 5 March 2022
            // becomes 03/05/2022, and a null FormDate gives null.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                .Add("EID", pdf.EIN.ToEIN())
                .Add("CYEAR", pdf.Year)
                .Add("COMPANY", pdf.Name)
                .Add("PHONE", pdf.Phone?.PhoneFormat())
                .Add("IND_CODE", pdf.IndustrialCodeId)
                .Add("NAICS", pdf.NAICSCodeId)
                .Add("MUNI_CODE", pdf.MunicipalCodeId)
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("TITLE", pdf.Title)
                .Add("ADDRESS", pdf.PostalAddress.Street)
                .Add("ADDRESS2", pdf.PostalAddress.Urbanization)
                .Add("COMPANYCS", string.Format("{0}, {1}", pdf.PostalAddress.City, pdf.PostalAddress.State))
                .Add("COMPANYZIP", pdf.PostalAddress.Zip.ToZipCode())
                .Add("PHYSADDRESS", pdf.PhysicalAddress?.Street)
                .Add("PHYSADDRESS2", pdf.PhysicalAddress?.Urbanization)
                .Add("PHYSCSZ", string.Format("{0}, {1} {2}", pdf.PhysicalAddress?.City, pdf.PhysicalAddress?.State,
                                              pdf.PhysicalAddress?.Zip.ToZipCode()))
                .Add("EMAIL", pdf.Email)
                .Add("DATE", pdf.FormDate?.ToString("MM/dd/yyyy"))
                .Add("TOTAL_COUNT", pdf.Form.TotalCount);

            // Once Part1 exists, each of its ten rows (nine categories plus Total) must be
            // non-null, because each row supplies one PAIDn and one WITHn amount.
            if (pdf.Form.Part1 != null)
            {
                maps.AddMoney("PAID1", pdf.Form.Part1.PaymentsJudicial.AmountPaid)
                    .AddMoney("WITH1", pdf.Form.Part1.PaymentsJudicial.TaxWithheld)
                    .AddMoney("PAID2", pdf.Form.Part1.DividendsWithhold15.AmountPaid)
                    .AddMoney("WITH2", pdf.Form.Part1.DividendsWithhold15.TaxWithheld)
                    .AddMoney("PAID3", pdf.Form.Part1.DividendsSubjectPreferentialRateSpecialAct.AmountPaid)
                    .AddMoney("WITH3", pdf.Form.Part1.DividendsSubjectPreferentialRateSpecialAct.TaxWithheld)
                    .AddMoney("PAID4", pdf.Form.Part1.CompensationPaidSport.AmountPaid)
                    .AddMoney("WITH4", pdf.Form.Part1.CompensationPaidSport.TaxWithheld)
                    .AddMoney("PAID5", pdf.Form.Part1.InterestSection04.AmountPaid)
                    .AddMoney("WITH5", pdf.Form.Part1.InterestSection04.TaxWithheld)
                    .AddMoney("PAID6", pdf.Form.Part1.InterestSection05B.AmountPaid)
                    .AddMoney("WITH6", pdf.Form.Part1.InterestSection05B.TaxWithheld)
                    .AddMoney("PAID7", pdf.Form.Part1.DividendsIndustrial.AmountPaid)
                    .AddMoney("WITH7", pdf.Form.Part1.DividendsIndustrial.TaxWithheld)
                    .AddMoney("PAID8", pdf.Form.Part1.DividendsAct142017.AmountPaid)
                    .AddMoney("WITH8", pdf.Form.Part1.DividendsAct142017.TaxWithheld)
                    .AddMoney("PAID9", pdf.Form.Part1.OtherPayments.AmountPaid)
                    .AddMoney("WITH9", pdf.Form.Part1.OtherPayments.TaxWithheld)
                    .AddMoney("TOTPAID", pdf.Form.Part1.Total.AmountPaid)
                    .AddMoney("TOTWITH", pdf.Form.Part1.Total.TaxWithheld);
            }

            if (pdf.Form.Part2 != null)
            {
                // Each month and the Total row supply a paid and a withheld amount. PART2_TOTAL_3
                // is Total.TaxWithheld minus Dividends106213.TaxWithheld, floored at zero: 500.00
                // - 120.00 gives 380.00, while 100.00 - 150.00 would be -50.00 and is written as
                // 0.00. The fixed _NORRARA text is added only when Part 2 is present.
                maps.AddMoney("JANPD", pdf.Form.Part2.January.AmountPaid)
                    .AddMoney("JANWI", pdf.Form.Part2.January.TaxWithheld)
                    .AddMoney("FEBPD", pdf.Form.Part2.February.AmountPaid)
                    .AddMoney("FEBWI", pdf.Form.Part2.February.TaxWithheld)
                    .AddMoney("MARPD", pdf.Form.Part2.March.AmountPaid)
                    .AddMoney("MARWI", pdf.Form.Part2.March.TaxWithheld)
                    .AddMoney("APRPD", pdf.Form.Part2.April.AmountPaid)
                    .AddMoney("APRWI", pdf.Form.Part2.April.TaxWithheld)
                    .AddMoney("MAYPD", pdf.Form.Part2.May.AmountPaid)
                    .AddMoney("MAYWI", pdf.Form.Part2.May.TaxWithheld)
                    .AddMoney("JUNPD", pdf.Form.Part2.June.AmountPaid)
                    .AddMoney("JUNWI", pdf.Form.Part2.June.TaxWithheld)
                    .AddMoney("JULPD", pdf.Form.Part2.July.AmountPaid)
                    .AddMoney("JULWI", pdf.Form.Part2.July.TaxWithheld)
                    .AddMoney("AUGPD", pdf.Form.Part2.August.AmountPaid)
                    .AddMoney("AUGWI", pdf.Form.Part2.August.TaxWithheld)
                    .AddMoney("SEPPD", pdf.Form.Part2.September.AmountPaid)
                    .AddMoney("SEPWI", pdf.Form.Part2.September.TaxWithheld)
                    .AddMoney("OCTPD", pdf.Form.Part2.October.AmountPaid)
                    .AddMoney("OCTWI", pdf.Form.Part2.October.TaxWithheld)
                    .AddMoney("NOVPD", pdf.Form.Part2.November.AmountPaid)
                    .AddMoney("NOVWI", pdf.Form.Part2.November.TaxWithheld)
                    .AddMoney("DECPD", pdf.Form.Part2.December.AmountPaid)
                    .AddMoney("DECWI", pdf.Form.Part2.December.TaxWithheld)
                    .AddMoney("TOTPD", pdf.Form.Part2.Total.AmountPaid)
                    .AddMoney("TOTWI", pdf.Form.Part2.Total.TaxWithheld)
                    .AddMoney("PART2_TOTAL_2", pdf.Form.Part2.Dividends106213.TaxWithheld)
                    .AddMoney("PART2_TOTAL_3", 
                              pdf.Form.Part2.Total.TaxWithheld - pdf.Form.Part2.Dividends106213.TaxWithheld < 0M ? 0M : 
                              pdf.Form.Part2.Total.TaxWithheld - pdf.Form.Part2.Dividends106213.TaxWithheld)
                    .Add("_NORRARA", "Example Vendor, Inc. • (555) 010-0100 • www.vendor.example");
            }

            if (pdf.Form.Part3 != null)
            {
                // PART3_YEAR repeats the same pdf.Year written to CYEAR. A null broker-dealer name
                // or EIN becomes an empty string, and ToEIN is only called on a non-null Ein.
                // Total must be non-null here.
                maps
                    .Add("PART3_YEAR", pdf.Year)
                    .Add("PART3_BROKER_DEALER_NAME", pdf.Form.Part3.BrokerDealerName ?? "")
                    .Add("PART3_EIN", pdf.Form.Part3.Ein?.ToEIN() ?? "")
                    .AddMoney("PART3_TRBD_TOTAL_AMOUNT_PAID_SUBJECT_WITHHOLDING", pdf.Form.Part3.Total.AmountPaid)
                    .AddMoney("PART3_TRBD_TOTAL_TAX_WITHHELD", pdf.Form.Part3.Total.TaxWithheld);

                // ITEMIZED TAX WITHHELD
                if (pdf.Form.Part3.ItemizedTaxWithheld?.Count > 0)
                {
                    // The loop runs only for a non-null, non-empty list, because a null list makes
                    // the lifted Count comparison false and skips it.
                    for (int i = 0; i < pdf.Form.Part3.ItemizedTaxWithheld.Count; i++)
                    {
                        // Field suffixes are 1-based, so list item 0 fills PART3_FII_NAME1, item 1
                        // fills PART3_FII_NAME2, and so on.
                        int index = i + 1;

                        // Each row adds eight fields. Text values and EINs fall back to "" when
                        // null, while the two broker-dealer amounts go through AddMoney.
                        maps.Add(string.Format("PART3_FII_NAME{0}", index),
                                 pdf.Form.Part3.ItemizedTaxWithheld[i].FinancialIntermediaryInformationName ?? "")
                            .Add(string.Format("PART3_FII_EIN{0}", index),
                                 pdf.Form.Part3.ItemizedTaxWithheld[i].FinancialIntermediaryInformationEin?.ToEIN() ?? "")
                            .Add(string.Format("PART3_IIE_NAME{0}", index),
                                 pdf.Form.Part3.ItemizedTaxWithheld[i].IssuerOrEntityInformationName ?? "")
                            .Add(string.Format("PART3_IIE_EIN{0}", index),
                                 pdf.Form.Part3.ItemizedTaxWithheld[i].IssuerOrEntityInformationEin?.ToEIN() ?? "")
                            .Add(string.Format("PART3_IIE_CUSIP{0}", index),
                                 pdf.Form.Part3.ItemizedTaxWithheld[i].IssuerOrEntityInformationCusip ?? "")
                            .AddMoney(string.Format("PART3_TRBD_AMOUNT_PAID_SUBJECT_WITHHOLDING{0}", index),
                                      pdf.Form.Part3.ItemizedTaxWithheld[i].TaxReportedByBrokerDealerAmountPaidSubjectWithholding)
                            .AddMoney(string.Format("PART3_TRBD_TAX_WITHHELD{0}", index),
                                      pdf.Form.Part3.ItemizedTaxWithheld[i].TaxReportedByBrokerDealerTaxWithheld)
                            .Add(string.Format("PART3_TRBD_TYPE{0}", index),
                                 pdf.Form.Part3.ItemizedTaxWithheld[i].TaxReportedByBrokerDealerType ?? "");
                    }
                }
            }

            // Field names from a part that was null are absent from the returned map rather than
            // present with empty values.
            return maps;
        }
    }
}
