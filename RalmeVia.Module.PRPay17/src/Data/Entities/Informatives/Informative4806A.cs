using System;

namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    /// <summary>
    /// Informative ReturnForm 480.6A
    /// </summary>
    public class Informative4806A : InformativeReturnBase
    {
        /// <summary>
        /// The numbered comments give each field's box on the form and its line in the summary.
        /// </summary>
        public decimal PmtsSvrsRendByIndividuals { get; set; } // 1 Personal Services Rendered *
        public decimal PmtsSvrsRendByCorporationsAndPartnerships { get; set; } // 2 Non-Personal Services Rendered (Line 2)
        public decimal CommissionsAndFees { get; set; } // 3 Income from Sale of Products (Line 3)
        public decimal Rents { get; set; } // 4 Rents (Line 4)
        public decimal InterestSection04 { get; set; } // 5 Interest Section 1023.04 (Line 5)
        public decimal InterestSection05B { get; set; } // 6 Interest Section 1023.05.b (Line 6)
        [Obsolete("This property is obsolete for this version.")]
        public decimal InterestExceptEducationAndIRA { get; set; } // 7 Interest Except Education & IRA (Line 7)
        public decimal Dividends { get; set; } // 8 Dividends (Line 8)
        public decimal CapitalGainDistributions { get; set; } // 9 Capital Gain Distributions (Line 9)
        public decimal OtherPayments { get; set; } // 10 Other Payments (Line 10)
        public decimal GrossProceeds { get; set; } // 11 Gross Proceeds from the Sale, Exchange or Other Dispo- sition of Property (Lines 12 & 13) **
        public decimal DebtDischarge { get; set; } // 12 Debt Discharge (Line 14) ***
        /// <summary>
        /// These flags record which amount-limit options were chosen when the return was created.
        /// </summary>
        public bool CreatedWithAllowLessThan500Option { get; set; }
        public bool CreatedWithAllowMoreThan1500Option { get; set; }
    }
}
