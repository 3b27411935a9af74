/*
 * Fills in a model's two totals by adding its parts: four paid amounts make TotalAmountPaid and
 * two withheld amounts make TotalAmountWithheld. The model passed in is changed in place and the
 * same instance is returned, so a caller may ignore the return value.
 */
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateInformative4806SP2
    {
        public I480_6SP2NewModel CalculateI4806SP2(I480_6SP2NewModel model)
        {
            // The two totals read separate sub-models and neither reads the other, so the order of
            // these two lines does not matter.
            model.TotalAmountPaid = SumTotalAmountPaid(model.AmountPaid);
            model.TotalAmountWithheld = SumTotalAmountWithheld(model.AmountWithheld);

            return model;
        }

        private decimal SumTotalAmountPaid(I480_6SP2AmountPaidNewModel amountPaid)
        {
            return amountPaid.PaymentsServicesIndividualsNotWithholding + amountPaid.PaymentsServicesCorporationsPartnerships +
                amountPaid.PaymentsServicesIndividualsWithholding + amountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
        }

        private decimal SumTotalAmountWithheld(I480_6SP2AmountWithheldNewModel amountWithheld)
        {
            return amountWithheld.PaymentsServicesIndividualsWithholding + amountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
        }
    }
}
