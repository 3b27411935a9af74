using System;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    /// <summary>
    /// Informative ReturnForm 480.6B
    /// </summary>
    public class Informative4806B : InformativeReturnBase
    {
        /// <summary>
        /// Nested groups are created up front so a new return never has null amount or summary
        /// objects.
        /// </summary>
        public Informative4806B()
        {
            AmountPaid = new I480_6BAmountPaid();
            AmountWithheld = new I480_6BAmountWithheld();
            MonthlySummary = new I4806B1MonthlySummary();
        }

        /// <summary>
        /// AmountPaid and AmountWithheld have the same fields, so a paid amount and its withheld
        /// amount share one field name.
        /// </summary>
        public I480_6BAmountPaid AmountPaid { get; set; }
        public I480_6BAmountWithheld AmountWithheld { get; set; }
        public I4806B1MonthlySummary MonthlySummary { get; set; }
        public bool CreatedWithAllowLessThan500Option { get; set; }
        public bool CreatedWithAllowMoreThan1500Option { get; set; }
        /// <summary>
        /// These values are stored as given. Nothing in this class checks them against the amounts.
        /// </summary>
        public decimal DividendsPercent { get; set; }
        public decimal IndividualExpenses { get; set; }
        public decimal CorporationExpenses { get; set; }
    }

    public class I480_6BAmountPaid
    {
        public decimal PmtsSvrsRendByIndividuals { get; set; } // Part I === 1 Personal Services Rendered *
        public decimal PmtsSvrsRendByCorporationsAndPartnerships { get; set; } // 2 Non-Personal Services Rendered (Line 2)
        public decimal PmtsJudicialOrExtraJudicialIndemn { get; set; } // 3 Judicial or Extrajudicial Compensations or Indemnities (Line 3)
        public decimal Dividends15 { get; set; } // 4 Dividends 15% (Line 4)
        public decimal Dividends5 { get; set; } // 5 Dividends 5% (Line 5)
        public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; } // 6 Sports Winnings (Line 6)
        public decimal InterestUnderSection1023_04 { get; set; } // 7 Interest Section 1023.04 (Line 7)
        public decimal InterestUnderSection1023_05b { get; set; } // 8 Interest Section 1023.05.b (Line 8)
        public decimal DividendsIndustrialDevelopIncome { get; set; } // 9 Dividends Industrial Development Income (Line 9)
        /// <summary>
        /// Kept so that stored documents still load. It is marked obsolete to warn against new use.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal PartnershipsDistributions { get; set; } // 10 Partnership Distributions  (Line 10)
        public decimal DividendsAct142017 { get; set; } // 11 Dividends (Act 14- 2017) (Line 11)
        /// <summary>
        /// The box number and the summary line number are different here, as the comment says (12
        /// against 13). Keep this mapping when lines are added.
        /// </summary>
        public decimal OtherPayments { get; set; } // 12 Other Payments (Line 13)
    }

    public class I480_6BAmountWithheld
    {
        public decimal PmtsSvrsRendByIndividuals { get; set; } // Part I === 1 Personal Services Rendered *
        public decimal PmtsSvrsRendByCorporationsAndPartnerships { get; set; } // 2 Non-Personal Services Rendered (Line 2)
        public decimal PmtsJudicialOrExtraJudicialIndemn { get; set; } // 3 Judicial or Extrajudicial Compensations or Indemnities (Line 3)
        public decimal Dividends15 { get; set; } // 4 Dividends 15% (Line 4)
        public decimal Dividends5 { get; set; } // 5 Dividends 5% (Line 5)
        public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; } // 6 Sports Winnings (Line 6)
        public decimal InterestUnderSection1023_04 { get; set; } // 7 Interest Section 1023.04 (Line 7)
        public decimal InterestUnderSection1023_05b { get; set; } // 8 Interest Section 1023.05.b (Line 8)
        public decimal DividendsIndustrialDevelopIncome { get; set; } // 9 Dividends Industrial Development Income (Line 9)
        /// <summary>
        /// Must stay in step with the matching field in AmountPaid.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal PartnershipsDistributions { get; set; } // 10 Partnership Distributions  (Line 10)
        public decimal DividendsAct142017 { get; set; } // 11 Dividends (Act 14- 2017) (Line 11)
        public decimal OtherPayments { get; set; } // 12 Other Payments (Line 13)
    }
}
