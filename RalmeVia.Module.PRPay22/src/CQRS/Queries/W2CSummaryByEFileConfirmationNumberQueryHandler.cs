/*
 * Totals W2C correction records for one company into a single W2C whose Data holds sums for each
 * category. The handler converts the company id through the injected document session. It then
 * queries W2CIndex for either every record with a non-empty e-file confirmation number or the
 * records matching one given number, and loads the matches as a collection. For each record and
 * each of nineteen amount categories, it adds the original, corrected and difference amounts into
 * the summary. The number of matched records becomes SerialNumber of the returned object.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Handle builds each summary from an empty result, and the handler keeps no state between
    /// calls other than the session passed to the constructor.
    /// </summary>
    public class W2CSummaryByEFileConfirmationNumberQueryHandler : QueryHandler<W2CSummaryByEFileConfirmationNumberQuery, W2C>
    {
        /// <summary>
        /// Handle uses this session twice: to convert the query's company id into the form compared
        /// against W2C.CompanyId, and to run the index query. It is supplied through the
        /// constructor and kept for the handler's lifetime.
        /// </summary>
        private readonly IDocumentSession _session;

        public W2CSummaryByEFileConfirmationNumberQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// With no matching record this returns a W2C with empty Data and SerialNumber 0. Otherwise
        /// each category of Data is either null, because no matched record had a CorrectAmount for
        /// it, or a W2CAmountInfo holding sums over the records that did.
        /// </summary>
        public override W2C Handle(W2CSummaryByEFileConfirmationNumberQuery query)
        {
            // The filter below compares stored CompanyId values with this converted id, not with
            // the raw query value, so the two must be in the same form for any record to match.
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            // Fresh accumulator. Data is created up front so the loop can test and fill its
            // category properties without first checking Data itself for null.
            W2C result = new W2C();
            result.Data = new W2CData();

            // Exactly one of the two If branches adds a filter, because their conditions are
            // negations of each other. When GetAllWithConfirmationNumber is true, every company
            // record whose confirmation number is neither null nor empty is summed. When it is
            // false, only records whose number equals query.EFileConfirmationNumber are summed.
            // The company filter applies in both cases.
            var queryable = _session.Query<W2C, W2CIndex>()
                .Where(x => x.CompanyId == companyId)
                .If(query.GetAllWithConfirmationNumber, c => c.Where(x => x.EFileConfirmationNumber != null && x.EFileConfirmationNumber != ""))
                .If(!query.GetAllWithConfirmationNumber, c => c.Where(x => x.EFileConfirmationNumber == query.EFileConfirmationNumber));


            // Runs the query once and materializes the results. The loop and the Count used for
            // SerialNumber both read this same collection, so they agree on which records were
            // summed.
            var w2cRespResults = _session.GetUntrackedCollection(queryable);

            // Each record's Data and all of its category objects are read without a null check.
            // Stored records must have Data and all nineteen W2CAmountInfo values present, or a
            // NullReferenceException ends the whole summary.
            foreach (var w2cResult in w2cRespResults)
            {
                // A category counts only when this record's CorrectAmount is set. If it is null,
                // the record's OriginalAmount and Difference for that category are skipped too.
                // Example: record A has CorrectAmount 100 and record B has CorrectAmount null, so
                // the summary for this category is built from A alone.
                if (w2cResult.Data.SocialSecurityWages.CorrectAmount != null)
                {
                    // Created on the first record that contributes, so a category stays null in
                    // the summary when no matched record has a CorrectAmount for it.
                    if (result.Data.SocialSecurityWages == null)
                    {
                        result.Data.SocialSecurityWages = new W2CAmountInfo();
                    }

                    // Alias of the same W2CAmountInfo object, so updates through it and through
                    // result.Data.SocialSecurityWages change the same sums.
                    W2CAmountInfo resultSocialSecurityWages = result.Data.SocialSecurityWages;
                    // OriginalAmount is added directly with +=, without the HasValue-to-zero step
                    // used for the two fields below.
                    resultSocialSecurityWages.OriginalAmount += w2cResult.Data.SocialSecurityWages.OriginalAmount;
                    // A total that is not yet set is taken as 0 before adding. Example: corrected
                    // amounts 100 and 250 give 0 + 100 = 100 on the first record and 100 + 250 =
                    // 350 on the second. The sum cannot be null here because the record's
                    // CorrectAmount was checked above.
                    result.Data.SocialSecurityWages.CorrectAmount = (result.Data.SocialSecurityWages.CorrectAmount.HasValue ? result.Data.SocialSecurityWages.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.SocialSecurityWages.CorrectAmount;
                    // Difference follows the same start-from-zero rule. The gate above tests only
                    // CorrectAmount, so Difference is added for every record that passed it.
                    result.Data.SocialSecurityWages.Difference = (result.Data.SocialSecurityWages.Difference.HasValue ? result.Data.SocialSecurityWages.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.SocialSecurityWages.Difference;
                }
                // The remaining eighteen categories repeat this pattern. A change to the
                // accumulation rule has to be made in all nineteen blocks to keep the categories
                // consistent with each other.
                if (w2cResult.Data.SocialSecurity.CorrectAmount != null)
                {
                    if (result.Data.SocialSecurity == null)
                    {
                        result.Data.SocialSecurity = new W2CAmountInfo();
                    }

                    W2CAmountInfo resultSocialSecurity = result.Data.SocialSecurity;
                    resultSocialSecurity.OriginalAmount += w2cResult.Data.SocialSecurity.OriginalAmount;
                    result.Data.SocialSecurity.CorrectAmount = (result.Data.SocialSecurity.CorrectAmount.HasValue ? result.Data.SocialSecurity.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.SocialSecurity.CorrectAmount;
                    result.Data.SocialSecurity.Difference = (result.Data.SocialSecurity.Difference.HasValue ? result.Data.SocialSecurity.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.SocialSecurity.Difference;
                }
                if (w2cResult.Data.MedicareWages.CorrectAmount != null)
                {
                    if (result.Data.MedicareWages == null)
                    {
                        result.Data.MedicareWages = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultMedicareWages = result.Data.MedicareWages;
                    resultMedicareWages.OriginalAmount += w2cResult.Data.MedicareWages.OriginalAmount;
                    result.Data.MedicareWages.CorrectAmount = (result.Data.MedicareWages.CorrectAmount.HasValue ? result.Data.MedicareWages.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.MedicareWages.CorrectAmount;
                    result.Data.MedicareWages.Difference = (result.Data.MedicareWages.Difference.HasValue ? result.Data.MedicareWages.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.MedicareWages.Difference;
                }
                if (w2cResult.Data.Medicare.CorrectAmount != null)
                {
                    if (result.Data.Medicare == null)
                    {
                        result.Data.Medicare = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultMedicare = result.Data.Medicare;
                    resultMedicare.OriginalAmount += w2cResult.Data.Medicare.OriginalAmount;
                    result.Data.Medicare.CorrectAmount = (result.Data.Medicare.CorrectAmount.HasValue ? result.Data.Medicare.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Medicare.CorrectAmount;
                    result.Data.Medicare.Difference = (result.Data.Medicare.Difference.HasValue ? result.Data.Medicare.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Medicare.Difference;
                }
                if (w2cResult.Data.SSTips.CorrectAmount != null)
                {
                    if (result.Data.SSTips == null)
                    {
                        result.Data.SSTips = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultSSTips = result.Data.SSTips;
                    resultSSTips.OriginalAmount += w2cResult.Data.SSTips.OriginalAmount;
                    result.Data.SSTips.CorrectAmount = (result.Data.SSTips.CorrectAmount.HasValue ? result.Data.SSTips.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.SSTips.CorrectAmount;
                    result.Data.SSTips.Difference = (result.Data.SSTips.Difference.HasValue ? result.Data.SSTips.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.SSTips.Difference;
                }
                if (w2cResult.Data.UncollectedSSTaxTips.CorrectAmount != null)
                {
                    if (result.Data.UncollectedSSTaxTips == null)
                    {
                        result.Data.UncollectedSSTaxTips = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultUncollectedSSTaxTips = result.Data.UncollectedSSTaxTips;
                    resultUncollectedSSTaxTips.OriginalAmount += w2cResult.Data.UncollectedSSTaxTips.OriginalAmount;
                    result.Data.UncollectedSSTaxTips.CorrectAmount = (result.Data.UncollectedSSTaxTips.CorrectAmount.HasValue ? result.Data.UncollectedSSTaxTips.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.UncollectedSSTaxTips.CorrectAmount;
                    result.Data.UncollectedSSTaxTips.Difference = (result.Data.UncollectedSSTaxTips.Difference.HasValue ? result.Data.UncollectedSSTaxTips.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.UncollectedSSTaxTips.Difference;
                }
                if (w2cResult.Data.UncollectedMCTaxTips.CorrectAmount != null)
                {
                    if (result.Data.UncollectedMCTaxTips == null)
                    {
                        result.Data.UncollectedMCTaxTips = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultUncollectedMCTaxTips = result.Data.UncollectedMCTaxTips;
                    resultUncollectedMCTaxTips.OriginalAmount += w2cResult.Data.UncollectedMCTaxTips.OriginalAmount;
                    result.Data.UncollectedMCTaxTips.CorrectAmount = (result.Data.UncollectedMCTaxTips.CorrectAmount.HasValue ? result.Data.UncollectedMCTaxTips.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.UncollectedMCTaxTips.CorrectAmount;
                    result.Data.UncollectedMCTaxTips.Difference = (result.Data.UncollectedMCTaxTips.Difference.HasValue ? result.Data.UncollectedMCTaxTips.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.UncollectedMCTaxTips.Difference;
                }
                if (w2cResult.Data.Wages.CorrectAmount != null)
                {
                    if (result.Data.Wages == null)
                    {
                        result.Data.Wages = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultWages = result.Data.Wages;
                    resultWages.OriginalAmount += w2cResult.Data.Wages.OriginalAmount;
                    result.Data.Wages.CorrectAmount = (result.Data.Wages.CorrectAmount.HasValue ? result.Data.Wages.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Wages.CorrectAmount;
                    result.Data.Wages.Difference = (result.Data.Wages.Difference.HasValue ? result.Data.Wages.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Wages.Difference;
                }
                if (w2cResult.Data.Commissions.CorrectAmount != null)
                {
                    if (result.Data.Commissions == null)
                    {
                        result.Data.Commissions = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultCommissions = result.Data.Commissions;
                    resultCommissions.OriginalAmount += w2cResult.Data.Commissions.OriginalAmount;
                    result.Data.Commissions.CorrectAmount = (result.Data.Commissions.CorrectAmount.HasValue ? result.Data.Commissions.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Commissions.CorrectAmount;
                    result.Data.Commissions.Difference = (result.Data.Commissions.Difference.HasValue ? result.Data.Commissions.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Commissions.Difference;
                }
                if (w2cResult.Data.Allowances.CorrectAmount != null)
                {
                    if (result.Data.Allowances == null)
                    {
                        result.Data.Allowances = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultAllowances = result.Data.Allowances;
                    resultAllowances.OriginalAmount += w2cResult.Data.Allowances.OriginalAmount;
                    result.Data.Allowances.CorrectAmount = (result.Data.Allowances.CorrectAmount.HasValue ? result.Data.Allowances.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Allowances.CorrectAmount;
                    result.Data.Allowances.Difference = (result.Data.Allowances.Difference.HasValue ? result.Data.Allowances.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Allowances.Difference;
                }
                if (w2cResult.Data.Tips.CorrectAmount != null)
                {
                    if (result.Data.Tips == null)
                    {
                        result.Data.Tips = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultTips = result.Data.Tips;
                    resultTips.OriginalAmount += w2cResult.Data.Tips.OriginalAmount;
                    result.Data.Tips.CorrectAmount = (result.Data.Tips.CorrectAmount.HasValue ? result.Data.Tips.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Tips.CorrectAmount;
                    result.Data.Tips.Difference = (result.Data.Tips.Difference.HasValue ? result.Data.Tips.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Tips.Difference;
                }
                // Total is summed from the records' own Total values like any other category. It
                // is not computed here from the other category sums, so it reflects whatever Total
                // the stored records carry.
                if (w2cResult.Data.Total.CorrectAmount != null)
                {
                    if (result.Data.Total == null)
                    {
                        result.Data.Total = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultTotal = result.Data.Total;
                    resultTotal.OriginalAmount += w2cResult.Data.Total.OriginalAmount;
                    result.Data.Total.CorrectAmount = (result.Data.Total.CorrectAmount.HasValue ? result.Data.Total.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Total.CorrectAmount;
                    result.Data.Total.Difference = (result.Data.Total.Difference.HasValue ? result.Data.Total.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Total.Difference;
                }
                if (w2cResult.Data.Reimbursement.CorrectAmount != null)
                {
                    if (result.Data.Reimbursement == null)
                    {
                        result.Data.Reimbursement = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultReimbursement = result.Data.Reimbursement;
                    resultReimbursement.OriginalAmount += w2cResult.Data.Reimbursement.OriginalAmount;
                    result.Data.Reimbursement.CorrectAmount = (result.Data.Reimbursement.CorrectAmount.HasValue ? result.Data.Reimbursement.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Reimbursement.CorrectAmount;
                    result.Data.Reimbursement.Difference = (result.Data.Reimbursement.Difference.HasValue ? result.Data.Reimbursement.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Reimbursement.Difference;
                }
                if (w2cResult.Data.Withholding.CorrectAmount != null)
                {
                    if (result.Data.Withholding == null)
                    {
                        result.Data.Withholding = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultWithholding = result.Data.Withholding;
                    resultWithholding.OriginalAmount += w2cResult.Data.Withholding.OriginalAmount;
                    result.Data.Withholding.CorrectAmount = (result.Data.Withholding.CorrectAmount.HasValue ? result.Data.Withholding.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Withholding.CorrectAmount;
                    result.Data.Withholding.Difference = (result.Data.Withholding.Difference.HasValue ? result.Data.Withholding.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Withholding.Difference;
                }
                if (w2cResult.Data.OtherRetirement.CorrectAmount != null)
                {
                    if (result.Data.OtherRetirement == null)
                    {
                        result.Data.OtherRetirement = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultOtherRetirement = result.Data.OtherRetirement;
                    resultOtherRetirement.OriginalAmount += w2cResult.Data.OtherRetirement.OriginalAmount;
                    result.Data.OtherRetirement.CorrectAmount = (result.Data.OtherRetirement.CorrectAmount.HasValue ? result.Data.OtherRetirement.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.OtherRetirement.CorrectAmount;
                    result.Data.OtherRetirement.Difference = (result.Data.OtherRetirement.Difference.HasValue ? result.Data.OtherRetirement.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.OtherRetirement.Difference;
                }
                if (w2cResult.Data.CODA401K.CorrectAmount != null)
                {
                    if (result.Data.CODA401K == null)
                    {
                        result.Data.CODA401K = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultCODA401K = result.Data.CODA401K;
                    resultCODA401K.OriginalAmount += w2cResult.Data.CODA401K.OriginalAmount;
                    result.Data.CODA401K.CorrectAmount = (result.Data.CODA401K.CorrectAmount.HasValue ? result.Data.CODA401K.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.CODA401K.CorrectAmount;
                    result.Data.CODA401K.Difference = (result.Data.CODA401K.Difference.HasValue ? result.Data.CODA401K.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.CODA401K.Difference;
                }
                if (w2cResult.Data.Law324.CorrectAmount != null)
                {
                    if (result.Data.Law324 == null)
                    {
                        result.Data.Law324 = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultLaw324 = result.Data.Law324;
                    resultLaw324.OriginalAmount += w2cResult.Data.Law324.OriginalAmount;
                    result.Data.Law324.CorrectAmount = (result.Data.Law324.CorrectAmount.HasValue ? result.Data.Law324.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Law324.CorrectAmount;
                    result.Data.Law324.Difference = (result.Data.Law324.Difference.HasValue ? result.Data.Law324.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Law324.Difference;
                }
                if (w2cResult.Data.Law324A.CorrectAmount != null)
                {
                    if (result.Data.Law324A == null)
                    {
                        result.Data.Law324A = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultLaw324A = result.Data.Law324A;
                    resultLaw324A.OriginalAmount += w2cResult.Data.Law324A.OriginalAmount;
                    result.Data.Law324A.CorrectAmount = (result.Data.Law324A.CorrectAmount.HasValue ? result.Data.Law324A.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.Law324A.CorrectAmount;
                    result.Data.Law324A.Difference = (result.Data.Law324A.Difference.HasValue ? result.Data.Law324A.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.Law324A.Difference;
                }
                if (w2cResult.Data.SavingProgram.CorrectAmount != null)
                {
                    if (result.Data.SavingProgram == null)
                    {
                        result.Data.SavingProgram = new W2CAmountInfo();
                    }
                    W2CAmountInfo resultSavingProgram = result.Data.SavingProgram;
                    resultSavingProgram.OriginalAmount += w2cResult.Data.SavingProgram.OriginalAmount;
                    result.Data.SavingProgram.CorrectAmount = (result.Data.SavingProgram.CorrectAmount.HasValue ? result.Data.SavingProgram.CorrectAmount.GetValueOrDefault() : 0M) + w2cResult.Data.SavingProgram.CorrectAmount;
                    result.Data.SavingProgram.Difference = (result.Data.SavingProgram.Difference.HasValue ? result.Data.SavingProgram.Difference.GetValueOrDefault() : 0M) + w2cResult.Data.SavingProgram.Difference;
                }
            }
            // Counts every matched record, including records that added to no category because
            // every CorrectAmount was null. With no matches it is 0.
            result.SerialNumber = w2cRespResults.Count;
            return result;
        }
    }
}
