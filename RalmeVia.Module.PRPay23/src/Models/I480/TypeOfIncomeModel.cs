using System.ComponentModel.DataAnnotations;

namespace RalmeVia.Module.PRPay23.Models.I480
{
    /// <summary>
    /// 所得內容
    /// </summary>
    public class TypeOfIncomeModel
    {
        /// <summary>
        /// 費用
        /// </summary>
        public decimal Expenses { get; set; }

        /// <summary>
        /// 給付金額
        /// </summary>
        public decimal AmountPaid { get; set; }

        /// <summary>
        /// 已扣繳稅額
        /// </summary>
        public decimal TaxWithheld { get; set; }

        /// <summary>
        /// 已繳稅額
        /// </summary>
        public decimal TaxDeposited { get; set; }

        /// <summary>
        /// 上年度結轉可抵減稅額
        /// </summary>
        public decimal CreditFromPreviousYear { get; set; }

        /// <summary>
        /// 視同股利可扣抵稅額
        /// </summary>
        public decimal CreditFromDeemedDividends { get; set; }

        /// <summary>
        /// 已扣 / 繳稅額（調整後）
        /// </summary>
        public decimal AdjustedTotalTaxWithheld { get; set; }

        /// <summary>
        /// 暫繳稅額溢繳
        /// </summary>
        public decimal TaxDepositedInExcess { get; set; }

        /// <summary>
        /// 結算應退（補）稅額
        /// </summary>
        public decimal BalanceDue { get; set; }
    }
}
