/*
 * Splits the I480_6AB amounts stored on a payment into a 480.6A and a 480.6B informative for one
 * contractor. The constructor runs MapToA and MapToB at once and exposes their results. Either
 * result is null when the payment has no I480_6AB or nothing belongs on that form. Service
 * payments to individuals and corporations are routed by their combined total, their own
 * withholding and the two flags. Interest and other payments follow their own withholding. MapBase
 * stamps both forms with the contractor, the company and the Original document type.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Mappings
{
    /// <summary>
    /// Maps soft-deleted Payment entity with embedded I480_6AB informative
    /// to separate Informative4806A and Informative4806B entities
    /// </summary>
    public class Payment6ABToInformativeMapper
    {
        /// <summary>
        /// Attached to both forms by MapBase; it must not be null, since its Id is read there.
        /// </summary>
        private readonly Contractor _contractor;
        /// <summary>
        /// When true, unwithheld service payments totaling under 500 go to 6A; when false they
        /// appear on neither form.
        /// </summary>
        private readonly bool _includeLessThan500;
        /// <summary>
        /// When true, unwithheld service payments totaling over 1500 go to 6A instead of 6B, and
        /// such a total alone no longer creates a 6B.
        /// </summary>
        private readonly bool _allowMoreThan1500InA;

        public Informative4806A Form4806A { get; private set; }
        public Informative4806B Form4806B { get; private set; }

        /// <summary>
        /// The flags are stored before the two map calls because both methods read them, and the
        /// same summary feeds both.
        /// </summary>
        public Payment6ABToInformativeMapper(Payment summary, Contractor contractor, bool includeLessThan500 = false, bool allowMoreThan1500InA = false)
        {
            _contractor = contractor;
            _includeLessThan500 = includeLessThan500;
            _allowMoreThan1500InA = allowMoreThan1500InA;
            Form4806A = MapToA(summary);
            Form4806B = MapToB(summary);
        }

        /// <summary>
        /// Fills the fields shared by both forms; the company comes from the payment, not from the
        /// contractor.
        /// </summary>
        private void MapBase(Payment payment, InformativeReturnBase informative)
        {
            informative.Contractor = _contractor;
            informative.ContractorId = _contractor.Id;
            informative.CompanyId = payment.CompanyId;
            informative.DocumentType = DocumentType.Original;
        }

        private Informative4806A MapToA(Payment summary)
        {
            if (summary?.Informative == null)
                return null;

            var informative6AB = summary.Informative as I480_6AB;
            if (informative6AB == null)
                return null;

            // Despite its name, this is the combined individual plus corporation total, and every
            // band test below uses it; 800 + 400 gives 1200.
            var individualPayment = informative6AB.AmountPaid.PaymentsIndividual + informative6AB.AmountPaid.PaymentsCorporation;
            // Math.Min makes withhold zero whenever either side has nothing withheld, with
            // non-negative amounts. For example, 100 withheld from individuals and 0 from
            // corporations gives 0, so the band tests can still pass.
            var withhold = Math.Min(informative6AB.AmountWithheld.PaymentsIndividual, informative6AB.AmountWithheld.PaymentsCorporation);

            // Only create 4806A if there are payments OR the payment is between $500-1500 OR includeLessThan500 is enabled
            if (informative6AB.AmountPaid.Commissions <= 0 &&
                informative6AB.AmountPaid.Rents <= 0 &&
                !(informative6AB.AmountPaid.InterestSection04 > 0 && informative6AB.AmountWithheld.InterestSection04 == 0) &&
                !(informative6AB.AmountPaid.InterestSection05B > 0 && informative6AB.AmountWithheld.InterestSection05B == 0) &&
                informative6AB.AmountPaid.DividendsNoWithholding <= 0 &&
                informative6AB.AmountPaid.CapitalGainDistributions <= 0 &&
                informative6AB.AmountPaid.GrossProceeds <= 0 &&
                informative6AB.AmountPaid.DebtDischarge <= 0 &&
                !(informative6AB.AmountPaid.OtherPayments > 0 && informative6AB.AmountWithheld.OtherPayments == 0) &&
                !(individualPayment < 500 && _includeLessThan500 &&  withhold == 0) &&
                !(individualPayment >= 500 && individualPayment <= 1500 && withhold == 0) &&
                !(individualPayment > 1500 && _allowMoreThan1500InA && withhold == 0))
            {
                // Reached when no amount qualifies. For example, 2000 of service payments with the
                // flag off, or interest and other payments that all carry withholding, leave no
                // 6A.
                return null;
            }

            var informative4806A = new Informative4806A();
            MapBase(summary, informative4806A);
            informative4806A.InformativeType = InformativeType.I480_6A;

            // Payments to individuals and corporations (prorated)
            if (informative6AB.AmountWithheld.PaymentsIndividual == 0)
            {
                // Only add to fields B, C, D if payment is between $500-1500
                informative4806A.PmtsSvrsRendByIndividuals = (individualPayment < 500 && _includeLessThan500) || (individualPayment >= 500 && individualPayment <= 1500) || (individualPayment > 1500 && _allowMoreThan1500InA) ? informative6AB.AmountPaid.PaymentsIndividual : 0;
            }
            else
            {
                // A side with withholding is reported on 6B, so 6A gets zero for it.
                informative4806A.PmtsSvrsRendByIndividuals = 0;
            }

            // Each side is judged by its own withholding, while the band uses the combined total.
            // With 700 unwithheld from individuals and 600 from corporations with 60 withheld, the
            // total of 1300 puts 700 on 6A and leaves corporations at 0.
            if (informative6AB.AmountWithheld.PaymentsCorporation == 0)
            {
                // Only add to fields B, C, D if payment is between $500-1500
                informative4806A.PmtsSvrsRendByCorporationsAndPartnerships = (individualPayment < 500 && _includeLessThan500) || (individualPayment >= 500 && individualPayment <= 1500) || (informative6AB.AmountPaid.PaymentsIndividual + informative6AB.AmountPaid.PaymentsCorporation > 1500 && _allowMoreThan1500InA) ? informative6AB.AmountPaid.PaymentsCorporation : 0;
            }
            else
            {
                informative4806A.PmtsSvrsRendByCorporationsAndPartnerships = 0;
            }

            // Other Informative4806A fields - prorated when withholding is 0
            informative4806A.CommissionsAndFees = informative6AB.AmountPaid.Commissions;
            // Rents and the other plain amounts are copied as they are; only the two interest
            // items and other payments depend on withholding.
            informative4806A.Rents = informative6AB.AmountPaid.Rents;
            // Interest goes on 6A only when none of it was withheld; MapToB takes it when
            // withholding is above zero.
            informative4806A.InterestSection04 = informative6AB.AmountWithheld.InterestSection04 == 0 ? informative6AB.AmountPaid.InterestSection04 : 0;
            informative4806A.InterestSection05B = informative6AB.AmountWithheld.InterestSection05B == 0 ? informative6AB.AmountPaid.InterestSection05B : 0;
            informative4806A.Dividends = informative6AB.AmountPaid.DividendsNoWithholding;
            informative4806A.CapitalGainDistributions = informative6AB.AmountPaid.CapitalGainDistributions;
            informative4806A.OtherPayments = informative6AB.AmountWithheld.OtherPayments == 0 ? informative6AB.AmountPaid.OtherPayments : 0;
            informative4806A.GrossProceeds = informative6AB.AmountPaid.GrossProceeds;
            informative4806A.DebtDischarge = informative6AB.AmountPaid.DebtDischarge;

            // If all prorated fields are zero, don't create this informative
            if (informative4806A.PmtsSvrsRendByIndividuals + informative4806A.PmtsSvrsRendByCorporationsAndPartnerships == 0 &&
                informative4806A.CommissionsAndFees == 0 &&
                informative4806A.Rents == 0 &&
                informative4806A.InterestSection04 == 0 &&
                informative4806A.InterestSection05B == 0 &&
                informative4806A.Dividends == 0 &&
                informative4806A.GrossProceeds == 0 &&
                informative4806A.DebtDischarge == 0 &&
                informative4806A.CapitalGainDistributions == 0 &&
                informative4806A.OtherPayments == 0)
                return null;

            // The zero check above catches gate passes that yield nothing. Individuals paid 0 with
            // nothing withheld and corporations paid 1000 with 100 withheld give a total of 1000
            // and a withhold of 0. The gate passes, yet both service fields end up 0.
            return informative4806A;
        }

        private Informative4806B MapToB(Payment summary)
        {
            if (summary == null || summary.Informative == null)
                return null;

            // As in MapToA, a payment whose informative is not an I480_6AB yields no 6B.
            var informative6AB = summary.Informative as I480_6AB;
            if (informative6AB == null)
                return null;
            // Only create 4806B if total payments > 1500 (unless allowed in 4806A) OR if any withholding exists OR if any judicial/dividends/special payments exist
            if ((informative6AB.AmountPaid.PaymentsIndividual + informative6AB.AmountPaid.PaymentsCorporation <= 1500 || _allowMoreThan1500InA) &&
                informative6AB.AmountWithheld.PaymentsIndividual <= 0 &&
                informative6AB.AmountWithheld.PaymentsCorporation <= 0 &&
                informative6AB.AmountPaid.PaymentsJudicial <= 0 &&
                informative6AB.AmountPaid.DividendsWithhold10 <= 0 &&
                informative6AB.AmountPaid.DividendsWithhold15 <= 0 &&
                informative6AB.AmountPaid.DividendsIndustrial <= 0 &&
                informative6AB.AmountPaid.CompensationPaidSport <= 0 &&
                informative6AB.AmountPaid.DividendsAct142017 <= 0 &&
                informative6AB.AmountWithheld.OtherPayments <= 0 &&
                informative6AB.AmountWithheld.InterestSection04 <= 0 &&
                informative6AB.AmountWithheld.InterestSection05B <= 0)
                return null;


            // Past the gate, at least one of these holds: a combined total above 1500 with the
            // flag off; any withholding on services, interest or other payments; or any judicial,
            // dividend or sport compensation paid.
            var informative4806B = new Informative4806B();
            MapBase(summary, informative4806B);
            informative4806B.InformativeType = InformativeType.I480_6B;

            informative4806B.DividendsPercent = informative6AB.DividendsPercent;

            // Auxiliary fields
            informative4806B.IndividualExpenses = informative6AB.IndividualExpenses;
            informative4806B.CorporationExpenses = informative6AB.CorporationExpenses;

            // Map payments individuals - Prorated fields only map when total > 1500 and not allowed in 4806A, or when withheld
            informative4806B.AmountPaid.PmtsSvrsRendByIndividuals = (informative6AB.AmountPaid.PaymentsIndividual + informative6AB.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA) || informative6AB.AmountWithheld.PaymentsIndividual > 0 ? informative6AB.AmountPaid.PaymentsIndividual : 0;
            // Together with MapToA, each side's service payment lands on at most one form. A side
            // with withholding comes here. A side without withholding goes to 6A when the total
            // falls in an enabled band, and here only when the total exceeds 1500 with the flag
            // off. Unwithheld totals under 500 without the flag appear on neither form.
            informative4806B.AmountWithheld.PmtsSvrsRendByIndividuals = informative6AB.AmountWithheld.PaymentsIndividual;

            // Map payments corporation - Prorated fields only map when total > 1500 and not allowed in 4806A, or when withheld
            informative4806B.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships = (informative6AB.AmountPaid.PaymentsIndividual + informative6AB.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA) || informative6AB.AmountWithheld.PaymentsCorporation > 0 ? informative6AB.AmountPaid.PaymentsCorporation : 0;
            // In the MapToA example of 700 and 600, the total of 1300 is not over 1500 and
            // individuals had nothing withheld. So 6B shows individuals 0, and corporations 600
            // paid with 60 withheld.
            informative4806B.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships = informative6AB.AmountWithheld.PaymentsCorporation;

            // Map judicial payments
            informative4806B.AmountPaid.PmtsJudicialOrExtraJudicialIndemn = informative6AB.AmountPaid.PaymentsJudicial;
            // Judicial, dividend, sport compensation and special dividend amounts have no 6A
            // counterpart and are copied whole, paid and withheld alike.
            informative4806B.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn = informative6AB.AmountWithheld.PaymentsJudicial;

            // Map dividends
            informative4806B.AmountPaid.Dividends5 = informative6AB.AmountPaid.DividendsWithhold10;
            informative4806B.AmountWithheld.Dividends5 = informative6AB.AmountWithheld.DividendsWithhold10;

            informative4806B.AmountPaid.Dividends15 = informative6AB.AmountPaid.DividendsWithhold15;
            informative4806B.AmountWithheld.Dividends15 = informative6AB.AmountWithheld.DividendsWithhold15;

            // Map compensation payments
            informative4806B.AmountPaid.CompensationPaidByIntlAsscFedSportTeam = informative6AB.AmountPaid.CompensationPaidSport;
            informative4806B.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam = informative6AB.AmountWithheld.CompensationPaidSport;

            // Map interest payments
            // Interest paid goes to Informative4806B only when withholding exists
            informative4806B.AmountPaid.InterestUnderSection1023_04 = informative6AB.AmountWithheld.InterestSection04 > 0 ? informative6AB.AmountPaid.InterestSection04 : 0;
            // With non-negative withholding, each interest amount lands on exactly one form:
            // MapToA takes it when withheld is 0, and this takes it when withheld is above 0.
            informative4806B.AmountWithheld.InterestUnderSection1023_04 = informative6AB.AmountWithheld.InterestSection04;

            informative4806B.AmountPaid.InterestUnderSection1023_05b = informative6AB.AmountWithheld.InterestSection05B > 0 ? informative6AB.AmountPaid.InterestSection05B : 0;
            informative4806B.AmountWithheld.InterestUnderSection1023_05b = informative6AB.AmountWithheld.InterestSection05B;

            // Map special dividends
            informative4806B.AmountPaid.DividendsIndustrialDevelopIncome = informative6AB.AmountPaid.DividendsIndustrial;
            informative4806B.AmountWithheld.DividendsIndustrialDevelopIncome = informative6AB.AmountWithheld.DividendsIndustrial;

            informative4806B.AmountPaid.DividendsAct142017 = informative6AB.AmountPaid.DividendsAct142017;
            informative4806B.AmountWithheld.DividendsAct142017 = informative6AB.AmountWithheld.DividendsAct142017;

            // Map other payments
            // Other payments go to Informative4806B only when withholding exists
            informative4806B.AmountPaid.OtherPayments = informative6AB.AmountWithheld.OtherPayments > 0 ? informative6AB.AmountPaid.OtherPayments : 0;
            // This mirrors MapToA, which takes the paid other payments when nothing is withheld.
            informative4806B.AmountWithheld.OtherPayments = informative6AB.AmountWithheld.OtherPayments;

            return informative4806B;
        }
    }
}
