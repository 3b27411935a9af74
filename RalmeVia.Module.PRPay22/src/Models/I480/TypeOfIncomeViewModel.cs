/*
 * Carries one income type's figures as plain strings, with no validation, parsing or arithmetic
 * linking them.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
public class TypeOfIncomeViewModel
    {
   public string Expenses { get; set; }

   public string AmountPaid { get; set; }

   public string TaxWithheld { get; set; }
   public string TaxDeposited { get; set; }

   public string CreditFromPreviousYear { get; set; }

   public string CreditFromDeemedDividends { get; set; }

   /// <summary>
   /// Not derived from the withheld or credit fields here; whatever fills the model must set this
   /// total itself.
   /// </summary>
   public string AdjustedTotalTaxWithheld { get; set; }

  
   public string TaxDepositedInExcess { get; set; }

   public string BalanceDue { get; set; }
    }
}
