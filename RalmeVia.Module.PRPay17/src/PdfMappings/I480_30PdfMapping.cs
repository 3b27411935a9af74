/*
 * Builds the field map that fills the I480_30 PDF from an I480_30Pdf object. A new MapDefinitions
 * receives the header fields first. The Part1 income-type rows and the Part2 monthly rows follow,
 * each only when that part is present. Then come the signature block and, if a preparer exists,
 * the preparer block. Every value goes in as text, checkbox or money through Add, AddCheckbox or
 * AddMoney, keyed by the PDF field name it fills, and the map is new on each call.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Holds only the static mapping method and declares no fields, so separate calls share no
    /// state here.
    /// </summary>
    internal static class I480_30PdfMapping
    {
        /// <summary>
        /// Reads pdf, its Form, its two addresses and its Preparer. Form and PhysicalAddress are
        /// dereferenced without a null check and must be non-null, while PostalAddress and Preparer
        /// may be null. The returned map holds only the keys whose blocks ran, so a form without
        /// Part1 or Part2 simply lacks those field names.
        /// </summary>
        public static MapDefinitions GetMaps(I480_30Pdf pdf)
        {
            // A fresh, empty map for this call; nothing from earlier calls carries over.
            var map = new MapDefinitions();
            // When HasWatermark is set, _SAMPLE receives the repeated word text; otherwise it gets
            // an empty string rather than being left out, so the key is present in every map.
            map.Add("_SAMPLE", (pdf.HasWatermark) ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty);
            // Each Add returns a value that accepts the next Add, which lets the header fields
            // chain; EIN and phone pass through the ToEIN and PhoneFormat extensions before being
            // stored. The postal fields use ?., so a null PostalAddress gives null for ADDRESS,
            // ADDRESS2 and COMPANYZIP, because the whole ?. chain stops before ToZipCode runs.
            // COMPANYCS then becomes just ", ", since C# interpolates null as empty. The physical
            // fields have no such check; PHYSCSZ joins city, state and formatted zip in one field,
            // while the postal zip gets its own field.
            map.Add("EID", pdf.EIN.ToEIN())
                .Add("CYEAR", pdf.Year)
                .Add("COMPANY", pdf.Name)
                .Add("PHONE", pdf.Phone.PhoneFormat())
                .Add("IND_CODE", pdf.IndustrialCodeId)
                .Add("NAICS", pdf.NAICSCodeId)
                .Add("MUNI_CODE", pdf.MunicipalCodeId)
                .Add("CONTACTNAME", pdf.ContactName)
                .Add("ADDRESS", pdf.PostalAddress?.Street)
                .Add("ADDRESS2", pdf.PostalAddress?.Urbanization)
                .Add("COMPANYCS", $"{pdf.PostalAddress?.City}, {pdf.PostalAddress?.State}")
                .Add("COMPANYZIP", pdf.PostalAddress?.Zip.ToZipCode())
                .Add("PHYSADDRESS", pdf.PhysicalAddress.Street)
                .Add("PHYSADDRESS2", pdf.PhysicalAddress.Urbanization)
                .Add("PHYSCSZ", $"{pdf.PhysicalAddress.City}, {pdf.PhysicalAddress.State} {pdf.PhysicalAddress.Zip.ToZipCode()}")
                .Add("EMAIL", pdf.Email);
            // Part1 is optional: when it is null, none of its row or TOT keys are added.
            // DIVIDENDS_PERC and ROYALTIES_PERC are also skipped, even though those two read Form
            // directly and not Part1.
            if (pdf.Form.Part1 != null)
            {
                // Fills the Part1 grid one income-type row at a time, rows numbered 1 to 13 in the
                // key suffix, then the TOT row from Part1.Total; inside a present Part1 every row
                // object is dereferenced directly and must be non-null. Rows 5 and 6 (Dividends10,
                // Dividends15) add CREDDIV from CreditFromDeemedDividends, and row 9
                // (RoyaltiesGreater10Pct) has no PREVCRED key. The two percent fields are plain
                // text via ToString, not AddMoney. Totals are taken as stored in Part1.Total, not
                // summed here.
                map.AddMoney("PAID1", pdf.Form.Part1.SalariesWagesCompensations.AmountPaid)
                    .AddMoney("WITH1", pdf.Form.Part1.SalariesWagesCompensations.TaxWithheld)
                    .AddMoney("PREVCRED1", pdf.Form.Part1.SalariesWagesCompensations.CreditFromPreviousYear)
                    .AddMoney("ADJ1", pdf.Form.Part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT1", pdf.Form.Part1.SalariesWagesCompensations.TaxDeposited)
                    .AddMoney("EXCESS1", pdf.Form.Part1.SalariesWagesCompensations.TaxDepositedInExcess)
                    .AddMoney("DUE1", pdf.Form.Part1.SalariesWagesCompensations.BalanceDue)
                    .AddMoney("PAID2", pdf.Form.Part1.ServicesRenderedIndependentContractors.AmountPaid)
                    .AddMoney("WITH2", pdf.Form.Part1.ServicesRenderedIndependentContractors.TaxWithheld)
                    .AddMoney("PREVCRED2", pdf.Form.Part1.ServicesRenderedIndependentContractors.CreditFromPreviousYear)
                    .AddMoney("ADJ2", pdf.Form.Part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT2", pdf.Form.Part1.ServicesRenderedIndependentContractors.TaxDeposited)
                    .AddMoney("EXCESS2", pdf.Form.Part1.ServicesRenderedIndependentContractors.TaxDepositedInExcess)
                    .AddMoney("DUE2", pdf.Form.Part1.ServicesRenderedIndependentContractors.BalanceDue)
                    .AddMoney("PAID3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid)
                    .AddMoney("WITH3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld)
                    .AddMoney("PREVCRED3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear)
                    .AddMoney("ADJ3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited)
                    .AddMoney("EXCESS3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDepositedInExcess)
                    .AddMoney("DUE3", pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.BalanceDue)
                    .AddMoney("PAID4", pdf.Form.Part1.SaleOfProperty.AmountPaid)
                    .AddMoney("WITH4", pdf.Form.Part1.SaleOfProperty.TaxWithheld)
                    .AddMoney("PREVCRED4", pdf.Form.Part1.SaleOfProperty.CreditFromPreviousYear)
                    .AddMoney("ADJ4", pdf.Form.Part1.SaleOfProperty.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT4", pdf.Form.Part1.SaleOfProperty.TaxDeposited)
                    .AddMoney("EXCESS4", pdf.Form.Part1.SaleOfProperty.TaxDepositedInExcess)
                    .AddMoney("DUE4", pdf.Form.Part1.SaleOfProperty.BalanceDue)
                    .AddMoney("PAID5", pdf.Form.Part1.Dividends10.AmountPaid)
                    .AddMoney("WITH5", pdf.Form.Part1.Dividends10.TaxWithheld)
                    .AddMoney("PREVCRED5", pdf.Form.Part1.Dividends10.CreditFromPreviousYear)
                    .AddMoney("ADJ5", pdf.Form.Part1.Dividends10.AdjustedTotalTaxWithheld)
                    .AddMoney("CREDDIV5", pdf.Form.Part1.Dividends10.CreditFromDeemedDividends)
                    .AddMoney("DEPOSIT5", pdf.Form.Part1.Dividends10.TaxDeposited)
                    .AddMoney("EXCESS5", pdf.Form.Part1.Dividends10.TaxDepositedInExcess)
                    .AddMoney("DUE5", pdf.Form.Part1.Dividends10.BalanceDue)
                    .AddMoney("PAID6", pdf.Form.Part1.Dividends15.AmountPaid)
                    .AddMoney("WITH6", pdf.Form.Part1.Dividends15.TaxWithheld)
                    .AddMoney("PREVCRED6", pdf.Form.Part1.Dividends15.CreditFromPreviousYear)
                    .AddMoney("ADJ6", pdf.Form.Part1.Dividends15.AdjustedTotalTaxWithheld)
                    .AddMoney("CREDDIV6", pdf.Form.Part1.Dividends15.CreditFromDeemedDividends)
                    .AddMoney("DEPOSIT6", pdf.Form.Part1.Dividends15.TaxDeposited)
                    .AddMoney("EXCESS6", pdf.Form.Part1.Dividends15.TaxDepositedInExcess)
                    .AddMoney("DUE6", pdf.Form.Part1.Dividends15.BalanceDue)
                    .Add("DIVIDENDS_PERC", pdf.Form.DividendsPercent.ToString())
                    .AddMoney("PAID7", pdf.Form.Part1.Dividends.AmountPaid)
                    .AddMoney("WITH7", pdf.Form.Part1.Dividends.TaxWithheld)
                    .AddMoney("PREVCRED7", pdf.Form.Part1.Dividends.CreditFromPreviousYear)
                    .AddMoney("ADJ7", pdf.Form.Part1.Dividends.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT7", pdf.Form.Part1.Dividends.TaxDeposited)
                    .AddMoney("EXCESS7", pdf.Form.Part1.Dividends.TaxDepositedInExcess)
                    .AddMoney("DUE7", pdf.Form.Part1.Dividends.BalanceDue)
                    .AddMoney("PAID8", pdf.Form.Part1.Royalties.AmountPaid)
                    .AddMoney("WITH8", pdf.Form.Part1.Royalties.TaxWithheld)
                    .AddMoney("PREVCRED8", pdf.Form.Part1.Royalties.CreditFromPreviousYear)
                    .AddMoney("ADJ8", pdf.Form.Part1.Royalties.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT8", pdf.Form.Part1.Royalties.TaxDeposited)
                    .AddMoney("EXCESS8", pdf.Form.Part1.Royalties.TaxDepositedInExcess)
                    .AddMoney("DUE8", pdf.Form.Part1.Royalties.BalanceDue)
                    .Add("ROYALTIES_PERC", pdf.Form.RoyaltiesPercent.ToString())
                    .AddMoney("PAID9", pdf.Form.Part1.RoyaltiesGreater10Pct.AmountPaid)
                    .AddMoney("WITH9", pdf.Form.Part1.RoyaltiesGreater10Pct.TaxWithheld)
                    .AddMoney("ADJ9", pdf.Form.Part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT9", pdf.Form.Part1.RoyaltiesGreater10Pct.TaxDeposited)
                    .AddMoney("EXCESS9", pdf.Form.Part1.RoyaltiesGreater10Pct.TaxDepositedInExcess)
                    .AddMoney("DUE9", pdf.Form.Part1.RoyaltiesGreater10Pct.BalanceDue)
                    .AddMoney("PAID10", pdf.Form.Part1.Interest.AmountPaid)
                    .AddMoney("WITH10", pdf.Form.Part1.Interest.TaxWithheld)
                    .AddMoney("PREVCRED10", pdf.Form.Part1.Interest.CreditFromPreviousYear)
                    .AddMoney("ADJ10", pdf.Form.Part1.Interest.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT10", pdf.Form.Part1.Interest.TaxDeposited)
                    .AddMoney("EXCESS10", pdf.Form.Part1.Interest.TaxDepositedInExcess)
                    .AddMoney("DUE10", pdf.Form.Part1.Interest.BalanceDue)
                    .AddMoney("PAID11", pdf.Form.Part1.Rents.AmountPaid)
                    .AddMoney("WITH11", pdf.Form.Part1.Rents.TaxWithheld)
                    .AddMoney("PREVCRED11", pdf.Form.Part1.Rents.CreditFromPreviousYear)
                    .AddMoney("ADJ11", pdf.Form.Part1.Rents.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT11", pdf.Form.Part1.Rents.TaxDeposited)
                    .AddMoney("EXCESS11", pdf.Form.Part1.Rents.TaxDepositedInExcess)
                    .AddMoney("DUE11", pdf.Form.Part1.Rents.BalanceDue)
                    .AddMoney("PAID12", pdf.Form.Part1.PublicShows.AmountPaid)
                    .AddMoney("WITH12", pdf.Form.Part1.PublicShows.TaxWithheld)
                    .AddMoney("PREVCRED12", pdf.Form.Part1.PublicShows.CreditFromPreviousYear)
                    .AddMoney("ADJ12", pdf.Form.Part1.PublicShows.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT12", pdf.Form.Part1.PublicShows.TaxDeposited)
                    .AddMoney("EXCESS12", pdf.Form.Part1.PublicShows.TaxDepositedInExcess)
                    .AddMoney("DUE12", pdf.Form.Part1.PublicShows.BalanceDue)
                    .AddMoney("PAID13", pdf.Form.Part1.Others.AmountPaid)
                    .AddMoney("WITH13", pdf.Form.Part1.Others.TaxWithheld)
                    .AddMoney("PREVCRED13", pdf.Form.Part1.Others.CreditFromPreviousYear)
                    .AddMoney("ADJ13", pdf.Form.Part1.Others.AdjustedTotalTaxWithheld)
                    .AddMoney("DEPOSIT13", pdf.Form.Part1.Others.TaxDeposited)
                    .AddMoney("EXCESS13", pdf.Form.Part1.Others.TaxDepositedInExcess)
                    .AddMoney("DUE13", pdf.Form.Part1.Others.BalanceDue)
                    .AddMoney("TOTPAID", pdf.Form.Part1.Total.AmountPaid)
                    .AddMoney("TOTWITH", pdf.Form.Part1.Total.TaxWithheld)
                    .AddMoney("TOTPREVCRED", pdf.Form.Part1.Total.CreditFromPreviousYear)
                    .AddMoney("TOTADJ", pdf.Form.Part1.Total.AdjustedTotalTaxWithheld)
                    .AddMoney("TOTDEPOSIT", pdf.Form.Part1.Total.TaxDeposited)
                    .AddMoney("TOTEXCESS", pdf.Form.Part1.Total.TaxDepositedInExcess)
                    .AddMoney("TOTDUE", pdf.Form.Part1.Total.BalanceDue);
            }
            // Part2 is likewise optional; when it is null, no month keys and no Part2 total keys
            // appear in the map.
            if (pdf.Form.Part2 != null)
            {
                // Adds four money fields per month, January through December, from AmountPaid,
                // TaxWithheld, TaxDeposited and Difference, then the same four from Part2.Total;
                // each month object and Total must be non-null. Only ToBePaid and ToBeCredited
                // pass MoneyMapOptions.IgnoreIfZero, so those two differ from every other money
                // field in how a zero amount is handed to the map.
                map.AddMoney("JANPD", pdf.Form.Part2.January.AmountPaid)
                    .AddMoney("JANWI", pdf.Form.Part2.January.TaxWithheld)
                    .AddMoney("JANDEP", pdf.Form.Part2.January.TaxDeposited)
                    .AddMoney("JANDIFF", pdf.Form.Part2.January.Difference)
                    .AddMoney("FEBPD", pdf.Form.Part2.February.AmountPaid)
                    .AddMoney("FEBWI", pdf.Form.Part2.February.TaxWithheld)
                    .AddMoney("FEBDEP", pdf.Form.Part2.February.TaxDeposited)
                    .AddMoney("FEBDIFF", pdf.Form.Part2.February.Difference)
                    .AddMoney("MARPD", pdf.Form.Part2.March.AmountPaid)
                    .AddMoney("MARWI", pdf.Form.Part2.March.TaxWithheld)
                    .AddMoney("MARDEP", pdf.Form.Part2.March.TaxDeposited)
                    .AddMoney("MARDIFF", pdf.Form.Part2.March.Difference)
                    .AddMoney("APRPD", pdf.Form.Part2.April.AmountPaid)
                    .AddMoney("APRWI", pdf.Form.Part2.April.TaxWithheld)
                    .AddMoney("APRDEP", pdf.Form.Part2.April.TaxDeposited)
                    .AddMoney("APRDIFF", pdf.Form.Part2.April.Difference)
                    .AddMoney("MAYPD", pdf.Form.Part2.May.AmountPaid)
                    .AddMoney("MAYWI", pdf.Form.Part2.May.TaxWithheld)
                    .AddMoney("MAYDEP", pdf.Form.Part2.May.TaxDeposited)
                    .AddMoney("MAYDIFF", pdf.Form.Part2.May.Difference)
                    .AddMoney("JUNPD", pdf.Form.Part2.June.AmountPaid)
                    .AddMoney("JUNWI", pdf.Form.Part2.June.TaxWithheld)
                    .AddMoney("JUNDEP", pdf.Form.Part2.June.TaxDeposited)
                    .AddMoney("JUNDIFF", pdf.Form.Part2.June.Difference)
                    .AddMoney("JULPD", pdf.Form.Part2.July.AmountPaid)
                    .AddMoney("JULWI", pdf.Form.Part2.July.TaxWithheld)
                    .AddMoney("JULDEP", pdf.Form.Part2.July.TaxDeposited)
                    .AddMoney("JULDIFF", pdf.Form.Part2.July.Difference)
                    .AddMoney("AUGPD", pdf.Form.Part2.August.AmountPaid)
                    .AddMoney("AUGWI", pdf.Form.Part2.August.TaxWithheld)
                    .AddMoney("AUGDEP", pdf.Form.Part2.August.TaxDeposited)
                    .AddMoney("AUGDIFF", pdf.Form.Part2.August.Difference)
                    .AddMoney("SEPPD", pdf.Form.Part2.September.AmountPaid)
                    .AddMoney("SEPWI", pdf.Form.Part2.September.TaxWithheld)
                    .AddMoney("SEPDEP", pdf.Form.Part2.September.TaxDeposited)
                    .AddMoney("SEPDIFF", pdf.Form.Part2.September.Difference)
                    .AddMoney("OCTPD", pdf.Form.Part2.October.AmountPaid)
                    .AddMoney("OCTWI", pdf.Form.Part2.October.TaxWithheld)
                    .AddMoney("OCTDEP", pdf.Form.Part2.October.TaxDeposited)
                    .AddMoney("OCTDIFF", pdf.Form.Part2.October.Difference)
                    .AddMoney("NOVPD", pdf.Form.Part2.November.AmountPaid)
                    .AddMoney("NOVWI", pdf.Form.Part2.November.TaxWithheld)
                    .AddMoney("NOVDEP", pdf.Form.Part2.November.TaxDeposited)
                    .AddMoney("NOVDIFF", pdf.Form.Part2.November.Difference)
                    .AddMoney("DECPD", pdf.Form.Part2.December.AmountPaid)
                    .AddMoney("DECWI", pdf.Form.Part2.December.TaxWithheld)
                    .AddMoney("DECDEP", pdf.Form.Part2.December.TaxDeposited)
                    .AddMoney("DECDIFF", pdf.Form.Part2.December.Difference)
                    .AddMoney("TOTPD", pdf.Form.Part2.Total.AmountPaid)
                    .AddMoney("TOTWI", pdf.Form.Part2.Total.TaxWithheld)
                    .AddMoney("TOTDEP", pdf.Form.Part2.Total.TaxDeposited)
                    .AddMoney("TOTDIFF", pdf.Form.Part2.Total.Difference)
                    .AddMoney("TOTEXCESSP2", pdf.Form.Part2.Total.ToBePaid, MoneyMapOptions.IgnoreIfZero)
                    .AddMoney("TOTTOAPPLY", pdf.Form.Part2.Total.ToBeCredited, MoneyMapOptions.IgnoreIfZero);
            }
            // DATE is filled only when SetupPrintDateOnForms is on and FormDate has a value;
            // otherwise it is empty. SIGNATURE_DATE depends only on the setting and takes the
            // local clock at mapping time, not FormDate, so renders on different days show
            // different signature dates. The "MM/dd/yyyy" pattern formats with the current
            // culture, and its slashes become that culture's date separator. CONTACT_NAME repeats
            // the ContactName already stored under CONTACTNAME.
            map.Add("DATE", (pdf.SetupPrintDateOnForms && pdf.FormDate.HasValue) ? pdf.FormDate.Value.ToString("MM/dd/yyyy") : string.Empty)
                .Add("SIGNATURE_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("CONTACT_NAME", pdf.ContactName)
                .Add("TITLE", pdf.Title)
                .Add("CONTACT_PHONE", pdf.ContactPhone.PhoneFormat());
            // The whole preparer block is skipped when Preparer is null, leaving all PREPARER_*
            // and REGISTRATION_NUMBER keys out of the map.
            if (pdf.Preparer != null)
            {
                // PREPARER_SELF_EMPLOYED is checked only for PreparerType.SelfEmployed, and then
                // PREPARER_COMPANY_NAME repeats CompleteName instead of CompanyName. PINS and its
                // address are reached through ?., so a null PINS leaves REGISTRATION_NUMBER,
                // PREPARER_ZIP and PREPARER_PTIN null. PREPARER_ADDRESS then keeps only its
                // separators: with every part null the template yields two spaces followed by ",
                // ". PREPARER_EIN is built from the preparer's SSN through ToEIN, and
                // PREPARER_DATE follows the same setting and clock as SIGNATURE_DATE.
                map.Add("PREPARER_NAME", pdf.Preparer.CompleteName)
                    .Add("REGISTRATION_NUMBER", pdf.Preparer.PINS?.RegistrationNo)
                    .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed)
                    .Add("PREPARER_COMPANY_NAME", (pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREPARER_ADDRESS", $"{pdf.Preparer.PINS?.PhysicalAddress?.Street} {pdf.Preparer.PINS?.PhysicalAddress?.Urbanization} {pdf.Preparer.PINS?.PhysicalAddress?.City}, {pdf.Preparer.PINS?.PhysicalAddress?.State}")
                    .Add("PREPARER_ZIP", pdf.Preparer.PINS?.PhysicalAddress?.Zip?.ToZipCode())
                    .Add("PREPARER_PHONE", pdf.Preparer.Phone?.PhoneFormat())
                    .Add("PREPARER_EIN", pdf.Preparer.SSN?.ToEIN())
                    .Add("PREPARER_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                    .Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
            }
            // Hands back the completed map; nothing in this method renders the PDF itself.
            return map;
        }
    }
}
