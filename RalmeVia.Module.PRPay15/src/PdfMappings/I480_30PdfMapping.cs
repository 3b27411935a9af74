/*
 * Turns one I480_30Pdf object into a MapDefinitions set of string-keyed values that can fill a
 * form, and touches nothing else. GetMaps builds the set in four groups, in order: company header
 * data, the Part 1 income rows, the Part 2 monthly rows, and the signature and preparer block.
 * Values are reshaped here before storage: EINs, phone numbers and zip codes go through the shared
 * formatting extensions, and numeric cells use each value's own ToString. Whenever a Part, the
 * preparer or the preparer's PINS record is null, the fields that depend on it receive an empty
 * string instead of a value.
 */
using System;

using PdfEngine;

using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Stateless and internal, so it is reachable only inside this assembly. Each GetMaps call
    /// builds a new set, and the only input not taken from the argument is the clock read for the
    /// printed dates.
    /// </summary>
    internal static class I480_30PdfMapping
    {
        /// <summary>
        /// Precondition: pdf, pdf.Form and pdf.PhysicalAddress are dereferenced without checks, so
        /// any of them being null throws a NullReferenceException before a set is returned.
        /// PostalAddress is read through ?., so when it is null ADDRESS, ADDRESS2 and COMPANYZIP
        /// get null and ToZipCode is skipped. COMPANYCS becomes ", " because interpolating a null
        /// gives an empty text. The watermark field gets the repeated sample text only when
        /// HasWatermark is true and an empty string otherwise. The physical address is packed into
        /// three fields, and PHYSCSZ joins city, state and formatted zip into one line.
        /// </summary>
        public static MapDefinitions GetMaps(I480_30Pdf pdf)
        {
            // Starts empty and is the one object returned. Later groups call Add on mapDefs and
            // discard the chained result, so the code relies on each Add recording its entry on
            // this instance. The keys are plain strings, so renaming one here breaks the match
            // with the field it is meant to fill.
            MapDefinitions mapDefs = new MapDefinitions();

            // Basic Data
            mapDefs.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE " : string.Empty)
                   .Add("EID", pdf.EIN.ToEIN())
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

            #region Part 1 - Section I

                // Part 1 row 1 has seven columns, filled from the same-named properties: PAID,
                // WITH, PREVCRED, ADJ, DEPOSIT, EXCESS and DUE. Every cell repeats the Part1 null
                // test, so a missing Part 1 leaves the whole row blank rather than throwing. The
                // row object under Part1 is not tested, so a non-null Part1 whose
                // SalariesWagesCompensations is null still throws. Numbers come from the
                // parameterless ToString, so this code adds no currency symbol, padding or fixed
                // decimals.
                mapDefs.Add("PAID1",   pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.AmountPaid.ToString()                 : string.Empty)
                       .Add("WITH1",   pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.TaxWithheld.ToString()                : string.Empty)
                       .Add("PREVCRED1",   pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.CreditFromPreviousYear.ToString()  : string.Empty)
                       .Add("ADJ1",   pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld.ToString() : string.Empty)
                       .Add("DEPOSIT1",   pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.TaxDeposited.ToString()               : string.Empty)
                       .Add("EXCESS1", pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.TaxDepositedInExcess.ToString()       : string.Empty)
                       .Add("DUE1",   pdf.Form.Part1 != null ? pdf.Form.Part1.SalariesWagesCompensations.BalanceDue.ToString()                 : string.Empty);

                // Rows 2 to 13 and the totals row use the same seven-column pattern as row 1. The
                // key suffix is the row number, and totals use the TOT prefix. Rows 5 and 6,
                // Dividends10 and Dividends15, are the only rows with an eighth cell, CREDDIV,
                // taken from CreditFromDeemedDividends. As with row 1, only Part1 itself is
                // null-checked, so each named row object must exist when Part1 does. The totals
                // are read from Part1.Total, not summed here, so their agreement with rows 1 to 13
                // depends on whoever filled the object.
                mapDefs.Add("PAID2",               pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid.ToString()                     : string.Empty)
                       .Add("WITH2",               pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld.ToString()                    : string.Empty)
                       .Add("PREVCRED2",           pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear.ToString()      : string.Empty)
                       .Add("ADJ2",                pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld.ToString()     : string.Empty)
                       .Add("DEPOSIT2",            pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited.ToString()                   : string.Empty)
                       .Add("EXCESS2",             pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDepositedInExcess.ToString()           : string.Empty)
                       .Add("DUE2",                pdf.Form.Part1 != null ? pdf.Form.Part1.CompensationPaidByIntlAsscFedSportTeam.BalanceDue.ToString()                     : string.Empty)
                       .Add("PAID3",                pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.AmountPaid.ToString()                                           : string.Empty)
                       .Add("WITH3",                pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.TaxWithheld.ToString()                                          : string.Empty)
                       .Add("PREVCRED3",            pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.CreditFromPreviousYear.ToString()                               : string.Empty)
                       .Add("ADJ3",                 pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.AdjustedTotalTaxWithheld.ToString()                             : string.Empty)
                       .Add("DEPOSIT3",             pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.TaxDeposited.ToString()                                         : string.Empty)
                       .Add("EXCESS3",              pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.TaxDepositedInExcess.ToString()                                 : string.Empty)
                       .Add("DUE3",                 pdf.Form.Part1 != null ? pdf.Form.Part1.SaleOfProperty.BalanceDue.ToString()                                           : string.Empty)
                       .Add("PAID4",                pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.AmountPaid.ToString()                                               : string.Empty)
                       .Add("WITH4",                pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.TaxWithheld.ToString()                                              : string.Empty)
                       .Add("PREVCRED4",            pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.CreditFromPreviousYear.ToString()                                   : string.Empty)
                       .Add("ADJ4",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.AdjustedTotalTaxWithheld.ToString()                                 : string.Empty)
                       .Add("DEPOSIT4",             pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.TaxDeposited.ToString()                                             : string.Empty)
                       .Add("EXCESS4",              pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.TaxDepositedInExcess.ToString()                                     : string.Empty)
                       .Add("DUE4",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends.BalanceDue.ToString()                                               : string.Empty)
                       .Add("PAID5",                pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.AmountPaid.ToString()                                             : string.Empty)
                       .Add("WITH5",                pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.TaxWithheld.ToString()                                            : string.Empty)
                       .Add("PREVCRED5",            pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.CreditFromPreviousYear.ToString()                                 : string.Empty)
                       .Add("ADJ5",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.AdjustedTotalTaxWithheld.ToString()                               : string.Empty)
                       .Add("CREDDIV5",             pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.CreditFromDeemedDividends.ToString()                              : string.Empty)
                       .Add("DEPOSIT5",             pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.TaxDeposited.ToString()                                           : string.Empty)
                       .Add("EXCESS5",              pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.TaxDepositedInExcess.ToString()                                   : string.Empty)
                       .Add("DUE5",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends10.BalanceDue.ToString()                                             : string.Empty)
                       .Add("PAID6",                pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.AmountPaid.ToString()                                             : string.Empty)
                       .Add("WITH6",                pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.TaxWithheld.ToString()                                            : string.Empty)
                       .Add("PREVCRED6",            pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.CreditFromPreviousYear.ToString()                                 : string.Empty)
                       .Add("ADJ6",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.AdjustedTotalTaxWithheld.ToString()                               : string.Empty)
                       .Add("CREDDIV6",             pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.CreditFromDeemedDividends.ToString()                              : string.Empty)
                       .Add("DEPOSIT6",             pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.TaxDeposited.ToString()                                           : string.Empty)
                       .Add("EXCESS6",              pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.TaxDepositedInExcess.ToString()                                   : string.Empty)
                       .Add("DUE6",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Dividends15.BalanceDue.ToString()                                             : string.Empty)
                       .Add("PAID7",                pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.AmountPaid.ToString()                                               : string.Empty)
                       .Add("WITH7",                pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.TaxWithheld.ToString()                                              : string.Empty)
                       .Add("PREVCRED7",            pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.CreditFromPreviousYear.ToString()                                   : string.Empty)
                       .Add("ADJ7",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.AdjustedTotalTaxWithheld.ToString()                                 : string.Empty)
                       .Add("DEPOSIT7",             pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.TaxDeposited.ToString()                                             : string.Empty)
                       .Add("EXCESS7",              pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.TaxDepositedInExcess.ToString()                                     : string.Empty)
                       .Add("DUE7",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Royalties.BalanceDue.ToString()                                               : string.Empty)
                       .Add("PAID8",                pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.AmountPaid.ToString()                                   : string.Empty)
                       .Add("WITH8",                pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.TaxWithheld.ToString()                                  : string.Empty)
                       .Add("PREVCRED8",            pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.CreditFromPreviousYear.ToString()                       : string.Empty)
                       .Add("ADJ8",                 pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld.ToString()                     : string.Empty)
                       .Add("DEPOSIT8",             pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.TaxDeposited.ToString()                                 : string.Empty)
                       .Add("EXCESS8",              pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.TaxDepositedInExcess.ToString()                         : string.Empty)
                       .Add("DUE8",                 pdf.Form.Part1 != null ? pdf.Form.Part1.RoyaltiesGreater10Pct.BalanceDue.ToString()                                   : string.Empty)
                       .Add("PAID9",                pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.AmountPaid.ToString()                                                : string.Empty)
                       .Add("WITH9",                pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.TaxWithheld.ToString()                                               : string.Empty)
                       .Add("PREVCRED9",            pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.CreditFromPreviousYear.ToString()                                    : string.Empty)
                       .Add("ADJ9",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.AdjustedTotalTaxWithheld.ToString()                                  : string.Empty)
                       .Add("DEPOSIT9",             pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.TaxDeposited.ToString()                                              : string.Empty)
                       .Add("EXCESS9",              pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.TaxDepositedInExcess.ToString()                                      : string.Empty)
                       .Add("DUE9",                 pdf.Form.Part1 != null ? pdf.Form.Part1.Interest.BalanceDue.ToString()                                                : string.Empty)
                       .Add("PAID10",               pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.AmountPaid.ToString()                                                   : string.Empty)
                       .Add("WITH10",               pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.TaxWithheld.ToString()                                                  : string.Empty)
                       .Add("PREVCRED10",           pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.CreditFromPreviousYear.ToString()                                       : string.Empty)
                       .Add("ADJ10",                pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.AdjustedTotalTaxWithheld.ToString()                                     : string.Empty)
                       .Add("DEPOSIT10",            pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.TaxDeposited.ToString()                                                 : string.Empty)
                       .Add("EXCESS10",             pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.TaxDepositedInExcess.ToString()                                         : string.Empty)
                       .Add("DUE10",                pdf.Form.Part1 != null ? pdf.Form.Part1.Rents.BalanceDue.ToString()                                                   : string.Empty)
                       .Add("PAID11",               pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.AmountPaid.ToString()                                             : string.Empty)
                       .Add("WITH11",               pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.TaxWithheld.ToString()                                            : string.Empty)
                       .Add("PREVCRED11",           pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.CreditFromPreviousYear.ToString()                                 : string.Empty)
                       .Add("ADJ11",                pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.AdjustedTotalTaxWithheld.ToString()                               : string.Empty)
                       .Add("DEPOSIT11",            pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.TaxDeposited.ToString()                                           : string.Empty)
                       .Add("EXCESS11",             pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.TaxDepositedInExcess.ToString()                                   : string.Empty)
                       .Add("DUE11",                pdf.Form.Part1 != null ? pdf.Form.Part1.PublicShows.BalanceDue.ToString()                                             : string.Empty)
                       .Add("PAID12",               pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.AmountPaid.ToString()                                : string.Empty)
                       .Add("WITH12",               pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.TaxWithheld.ToString()                               : string.Empty)
                       .Add("PREVCRED12",           pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.CreditFromPreviousYear.ToString()                    : string.Empty)
                       .Add("ADJ12",                pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.AdjustedTotalTaxWithheld.ToString()                  : string.Empty)
                       .Add("DEPOSIT12",            pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.TaxDeposited.ToString()                              : string.Empty)
                       .Add("EXCESS12",             pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.TaxDepositedInExcess.ToString()                      : string.Empty)
                       .Add("DUE12",                pdf.Form.Part1 != null ? pdf.Form.Part1.PartnershipsDistributions.BalanceDue.ToString()                                : string.Empty)
                       .Add("PAID13",               pdf.Form.Part1 != null ? pdf.Form.Part1.Others.AmountPaid.ToString()                                                  : string.Empty)
                       .Add("WITH13",               pdf.Form.Part1 != null ? pdf.Form.Part1.Others.TaxWithheld.ToString()                                                 : string.Empty)
                       .Add("PREVCRED13",           pdf.Form.Part1 != null ? pdf.Form.Part1.Others.CreditFromPreviousYear.ToString()                                      : string.Empty)
                       .Add("ADJ13",                pdf.Form.Part1 != null ? pdf.Form.Part1.Others.AdjustedTotalTaxWithheld.ToString()                                    : string.Empty)
                       .Add("DEPOSIT13",            pdf.Form.Part1 != null ? pdf.Form.Part1.Others.TaxDeposited.ToString()                                                : string.Empty)
                       .Add("EXCESS13",             pdf.Form.Part1 != null ? pdf.Form.Part1.Others.TaxDepositedInExcess.ToString()                                        : string.Empty)
                       .Add("DUE13",                pdf.Form.Part1 != null ? pdf.Form.Part1.Others.BalanceDue.ToString()                                                  : string.Empty)
                       .Add("TOTPAID",              pdf.Form.Part1 != null ? pdf.Form.Part1.Total.AmountPaid.ToString()                                                   : string.Empty)
                       .Add("TOTWITH",              pdf.Form.Part1 != null ? pdf.Form.Part1.Total.TaxWithheld.ToString()                                                  : string.Empty)
                       .Add("TOTPREVCRED",          pdf.Form.Part1 != null ? pdf.Form.Part1.Total.CreditFromPreviousYear.ToString()                                       : string.Empty)
                       .Add("TOTADJ",               pdf.Form.Part1 != null ? pdf.Form.Part1.Total.AdjustedTotalTaxWithheld.ToString()                                     : string.Empty)
                       .Add("TOTDEPOSIT",           pdf.Form.Part1 != null ? pdf.Form.Part1.Total.TaxDeposited.ToString()                                                 : string.Empty)
                       .Add("TOTEXCESS",            pdf.Form.Part1 != null ? pdf.Form.Part1.Total.TaxDepositedInExcess.ToString()                                         : string.Empty)
                       .Add("TOTDUE",               pdf.Form.Part1 != null ? pdf.Form.Part1.Total.BalanceDue.ToString()                                                   : string.Empty);

            #endregion

            #region Part 2 - Section II

                // Part 2 gives each month January to December, plus Total, four cells: PD from
                // AmountPaid, WI from TaxWithheld, DEP from TaxDeposited and DIFF from Difference.
                // A null Part2 blanks all of them. The last two entries differ. TOTEXCESSP2 shows
                // Total.ToBePaid and TOTTOAPPLY shows Total.ToBeCredited, each only when strictly
                // above zero, so zero or negative amounts print blank. Example: ToBePaid 150 and
                // ToBeCredited 0 give "150" and "", so at most one of the pair shows when one is
                // positive and the other is not. The && short-circuit keeps Part2 from being
                // dereferenced when it is null.
                mapDefs.Add("JANPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.January.AmountPaid.ToString()    : string.Empty)
                       .Add("JANWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.January.TaxWithheld.ToString()   : string.Empty)
                       .Add("JANDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.January.TaxDeposited.ToString() : string.Empty)
                       .Add("JANDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.January.Difference.ToString() : string.Empty)
                       .Add("FEBPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.February.AmountPaid.ToString()   : string.Empty)
                       .Add("FEBWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.February.TaxWithheld.ToString() : string.Empty)
                       .Add("FEBDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.February.TaxDeposited.ToString() : string.Empty)
                       .Add("FEBDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.February.Difference.ToString() : string.Empty)
                       .Add("MARPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.March.AmountPaid.ToString()  : string.Empty)
                       .Add("MARWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.March.TaxWithheld.ToString() : string.Empty)
                       .Add("MARDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.March.TaxDeposited.ToString() : string.Empty)
                       .Add("MARDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.March.Difference.ToString() : string.Empty)
                       .Add("APRPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.April.AmountPaid.ToString()   : string.Empty)
                       .Add("APRWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.April.TaxWithheld.ToString() : string.Empty)
                       .Add("APRDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.April.TaxDeposited.ToString() : string.Empty)
                       .Add("APRDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.April.Difference.ToString() : string.Empty)
                       .Add("MAYPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.May.AmountPaid.ToString()    : string.Empty)
                       .Add("MAYWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.May.TaxWithheld.ToString()  : string.Empty)
                       .Add("MAYDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.May.TaxDeposited.ToString() : string.Empty)
                       .Add("MAYDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.May.Difference.ToString() : string.Empty)
                       .Add("JUNPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.June.AmountPaid.ToString()   : string.Empty)
                       .Add("JUNWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.June.TaxWithheld.ToString() : string.Empty)
                       .Add("JUNDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.June.TaxDeposited.ToString() : string.Empty)
                       .Add("JUNDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.June.Difference.ToString() : string.Empty)
                       .Add("JULPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.July.AmountPaid.ToString()   : string.Empty)
                       .Add("JULWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.July.TaxWithheld.ToString() : string.Empty)
                       .Add("JULDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.July.TaxDeposited.ToString() : string.Empty)
                       .Add("JULDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.July.Difference.ToString() : string.Empty)
                       .Add("AUGPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.August.AmountPaid.ToString()  : string.Empty)
                       .Add("AUGWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.August.TaxWithheld.ToString() : string.Empty)
                       .Add("AUGDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.August.TaxDeposited.ToString() : string.Empty)
                       .Add("AUGDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.August.Difference.ToString() : string.Empty)
                       .Add("SEPPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.September.AmountPaid.ToString()   : string.Empty)
                       .Add("SEPWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.September.TaxWithheld.ToString() : string.Empty)
                       .Add("SEPDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.September.TaxDeposited.ToString() : string.Empty)
                       .Add("SEPDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.September.Difference.ToString() : string.Empty)
                       .Add("OCTPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.October.AmountPaid.ToString()   : string.Empty)
                       .Add("OCTWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.October.TaxWithheld.ToString() : string.Empty)
                       .Add("OCTDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.October.TaxDeposited.ToString() : string.Empty)
                       .Add("OCTDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.October.Difference.ToString() : string.Empty)
                       .Add("NOVPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.November.AmountPaid.ToString()   : string.Empty)
                       .Add("NOVWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.November.TaxWithheld.ToString() : string.Empty)
                       .Add("NOVDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.November.TaxDeposited.ToString() : string.Empty)
                       .Add("NOVDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.November.Difference.ToString() : string.Empty)
                       .Add("DECPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.December.AmountPaid.ToString()   : string.Empty)
                       .Add("DECWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.December.TaxWithheld.ToString() : string.Empty)
                       .Add("DECDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.December.TaxDeposited.ToString() : string.Empty)
                       .Add("DECDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.December.Difference.ToString() : string.Empty)
                       .Add("TOTPD",    pdf.Form.Part2 != null ? pdf.Form.Part2.Total.AmountPaid.ToString()   : string.Empty)
                       .Add("TOTWI",    pdf.Form.Part2 != null ? pdf.Form.Part2.Total.TaxWithheld.ToString() : string.Empty)
                       .Add("TOTDEP",   pdf.Form.Part2 != null ? pdf.Form.Part2.Total.TaxDeposited.ToString() : string.Empty)
                       .Add("TOTDIFF",  pdf.Form.Part2 != null ? pdf.Form.Part2.Total.Difference.ToString() : string.Empty)
                       .Add("TOTEXCESSP2", pdf.Form.Part2 != null && pdf.Form.Part2.Total.ToBePaid > decimal.Zero ? pdf.Form.Part2.Total.ToBePaid.ToString() : string.Empty )
                       .Add("TOTTOAPPLY",  pdf.Form.Part2 != null && pdf.Form.Part2.Total.ToBeCredited > decimal.Zero ? pdf.Form.Part2.Total.ToBeCredited.ToString() : string.Empty);

            #endregion

            #region Signatures
                // DATE prints FormDate only when SetupPrintDateOnForms is on and FormDate has a
                // value. SIGNATURE_DATE and PREPARER_DATE instead take DateTime.Now when GetMaps
                // runs, so a later reprint shows a new date. In the "MM/dd/yyyy" custom format,
                // "/" is replaced by the current culture's date separator. CONTACT_NAME repeats
                // the value already stored under CONTACTNAME. The checkbox is true only when a
                // preparer exists and is SelfEmployed, because ?. turns a missing preparer into
                // null, which never equals the enum. A self-employed preparer's CompleteName is
                // also used as the company name. Other preparer types use CompanyName. The
                // registration number, address, zip and PTIN need a non-null PINS record.
                // PREPARER_ADDRESS joins street, urbanization and city with single spaces, so an
                // empty urbanization leaves a double space: "A", "", "B", "C" gives "A  B, C".
                // PINS.PhysicalAddress itself is not null-checked. PREPARER_EIN passes the
                // preparer's SSN through the same ToEIN formatter used for the company EIN.
                mapDefs.Add("DATE", pdf.SetupPrintDateOnForms && pdf.FormDate.HasValue ? pdf.FormDate.Value.ToString("MM/dd/yyyy") : string.Empty)
                       .Add("SIGNATURE_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                       .Add("CONTACT_NAME", pdf.ContactName)
                       .Add("TITLE", pdf.Title)
                       .Add("CONTACT_PHONE", pdf.ContactPhone.PhoneFormat())
                       .Add("PREPARER_NAME", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                       .Add("REGISTRATION_NUMBER", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.RegistrationNo : string.Empty)
                       .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer?.PreparerType == Data.Enums.PreparerType.SelfEmployed)

                       .Add("PREPARER_COMPANY_NAME", pdf.Preparer != null ? (pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName) : string.Empty)
                       .Add("PREPARER_ADDRESS", pdf.Preparer != null && pdf.Preparer.PINS != null ?
                                                $"{pdf.Preparer.PINS.PhysicalAddress.Street} {pdf.Preparer.PINS.PhysicalAddress.Urbanization} {pdf.Preparer.PINS.PhysicalAddress.City}, {pdf.Preparer.PINS.PhysicalAddress.State}"
                                                : string.Empty)
                       .Add("PREPARER_ZIP", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.PhysicalAddress.Zip.ToZipCode() : string.Empty)
                       .Add("PREPARER_PHONE", pdf.Preparer != null ? pdf.Preparer.Phone.PhoneFormat() : string.Empty)
                       .Add("PREPARER_EIN", pdf.Preparer != null ? pdf.Preparer.SSN.ToEIN() : string.Empty)
                       .Add("PREPARER_DATE", pdf.SetupPrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                       .Add("PREPARER_PTIN", pdf.Preparer != null && pdf.Preparer.PINS != null ? pdf.Preparer.PINS.PTIN : string.Empty);
            #endregion

            // Returns the populated definitions without rendering anything. Applying them to a
            // document is left to the caller, which gets one entry per key added above, including
            // blank entries for missing parts.
            return mapDefs;
        }
    }
}
