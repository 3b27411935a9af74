using System.ComponentModel.DataAnnotations;

namespace RalmeVia.Module.PRPay23.Models.I480
{
    /// <summary>
    /// 所得內容（顯示用）
    /// </summary>
    public class TypeOfIncomeViewModel
    {
        /// <summary>
        /// 費用
        /// </summary>
        public string Expenses { get; set; }

        /// <summary>
        /// 給付金額
        /// </summary>
        public string AmountPaid { get; set; }

        /// <summary>
        /// 已扣繳稅額
        /// </summary>
        public string TaxWithheld { get; set; }

        /// <summary>
        /// 已繳稅額
        /// </summary>
        public string TaxDeposited { get; set; }

        /// <summary>
        /// 上年度結轉可抵減稅額
        /// </summary>
        public string CreditFromPreviousYear { get; set; }

        /// <summary>
        /// 視同股利可扣抵稅額
        /// </summary>
        public string CreditFromDeemedDividends { get; set; }

        /// <summary>
        /// 已扣 / 繳稅額（調整後）
        /// </summary>
        public string AdjustedTotalTaxWithheld { get; set; }

        /// <summary>
        /// 暫繳稅額溢繳
        /// </summary>
        public string TaxDepositedInExcess { get; set; }

        /// <summary>
        /// 結算應退（補）稅額
        /// </summary>
        public string BalanceDue { get; set; }
    }
}
