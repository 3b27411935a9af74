/*
 * Holds one income category's paid, withheld and deposited amounts, its expenses and two credits.
 * The three-argument constructor sets paid, withheld and expenses, with expenses defaulting to 0.
 * The other fields start at 0.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities.VolumenOp
{
    public class TypeOfIncome
    {
        public TypeOfIncome() { }

        public TypeOfIncome(decimal amountPaid, decimal taxWithheld,decimal expenses = 0)
        {
            AmountPaid = amountPaid;
            TaxWithheld = taxWithheld;
            Expenses = expenses;
        }


        public decimal Expenses { get; set; }
        public decimal AmountPaid { get; set; }
        public decimal TaxWithheld { get; set; }
        public decimal TaxDeposited { get; set; }
        public decimal CreditFromPreviousYear { get; set; }
        public decimal CreditFromDeemedDividends { get; set; }

    }
}
