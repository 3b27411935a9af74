/*
 * Turns a payment summary's I480_6AB data into an Informative4806A and an Informative4806B, each
 * of which can be null when nothing qualifies for that form. Both forms are built once in the
 * constructor and exposed through read-only properties. Each builder first tests a set of
 * qualifying rules, then copies amounts, zeroing the ones that belong on the other form. Service
 * payments are routed by their combined total and by whether anything was withheld: zero
 * withholding inside the allowed bands goes to A, and withholding or a total above 1500 (unless
 * allowed on A) goes to B. The contractor and the two flags are the only shared state.
 */
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.Enums;

namespace RalmeVia.Module.PRPay18.Mappings
{
    public class Payment6ABToInformativeMapper
    {
        /// <summary>
        /// Copied onto every form MapBase fills; its Id is read there, so it must be non-null
        /// whenever a form qualifies.
        /// </summary>
        private readonly Contractor _contractor;
        /// <summary>
        /// When true, service payments totalling under 500 with no withholding may still appear on
        /// Form4806A.
        /// </summary>
        private readonly bool _includeLessThan500;
        /// <summary>
        /// When true, unwithheld service totals above 1500 stay on Form4806A and MapToB's over-1500
        /// rule is switched off.
        /// </summary>
        private readonly bool _allowMoreThan1500InA;

        public Informative4806A Form4806A { get; private set; }

        public Informative4806B Form4806B { get; private set; }

        /// <summary>
        /// The two forms are computed independently from the same summary, so both can be non-null,
        /// for example when one service column has withholding and the other does not.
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
        /// Header fields shared by both forms; every form produced here is marked Original.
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
            // A null summary, a null Informative or an Informative of another type all yield no
            // Form4806A.
            if (summary?.Informative == null)
            {
                return null;
            }

            var i480Ab = summary.Informative as I480_6AB;

            if (i480Ab == null)
            {
                return null;
            }

            // Only the two service-payment columns count toward the 500 and 1500 thresholds;
            // commissions, rents and the rest are not included.
            var totalPayments = i480Ab.AmountPaid.PaymentsIndividual +
                                i480Ab.AmountPaid.PaymentsCorporation;

            var totalWithheld = i480Ab.AmountWithheld.PaymentsIndividual +
                               i480Ab.AmountWithheld.PaymentsCorporation;

            var rule1 = i480Ab.AmountPaid.Commissions > 0.00m;
            var rule2 = i480Ab.AmountPaid.Rents > 0.00m;
            // Interest and other payments qualify A only when nothing was withheld on them; with
            // withholding they belong to B instead.
            var rule3 = i480Ab.AmountPaid.InterestSection04 > 0.00m && i480Ab.AmountWithheld.InterestSection04 == 0.00m;
            var rule4 = i480Ab.AmountPaid.InterestSection05B > 0.00m && i480Ab.AmountWithheld.InterestSection05B == 0.00m;
            var rule5 = i480Ab.AmountPaid.DividendsNoWithholding > 0.00m;
            var rule6 = i480Ab.AmountPaid.CapitalGainDistributions > 0.00m;
            var rule7 = i480Ab.AmountPaid.GrossProceeds > 0.00m;
            var rule7A = i480Ab.AmountPaid.DebtDischarge > 0.00m;
            var rule8 = i480Ab.AmountPaid.InsurancePremiumsPaid > 0.00m;
            var rule9 = i480Ab.AmountPaid.TelecommunicationServicesPaid > 0.00m;
            var rule10 = i480Ab.AmountPaid.AdvertisingPaid > 0.00m;
            var rule11 = i480Ab.AmountPaid.PaymentsInternetCableSatelliteTelevision > 0.00m;
            var rule12 = i480Ab.AmountPaid.Royalties > 0.00m;
            var rule13 = i480Ab.AmountPaid.OtherPayments > 0.00m && i480Ab.AmountWithheld.OtherPayments == 0.00m;
            // Rules 14 to 16 split unwithheld service totals into three bands: under 500 needs
            // _includeLessThan500, 500 to 1500 inclusive always qualifies, above 1500 needs
            // _allowMoreThan1500InA. For example a total of 800 with nothing withheld passes
            // rule15.
            var rule14 = totalPayments < 500.00m && _includeLessThan500 && totalWithheld == 0;
            var rule15 = totalPayments >= 500.00m && totalPayments <= 1500.00m && totalWithheld == 0;
            var rule16 = totalPayments > 1500.00m && _allowMoreThan1500InA && totalWithheld == 0;
            var rule17 = i480Ab.AmountPaid.ReimbursedExpenses > 0.0m;
            var rule18 = i480Ab.AmountPaid.ResponsibilityPaymentHealthProviders > 0.0m;

            var complyACriteria = rule1 || rule2 || rule3 || rule4 || rule5 ||
                                  rule6 || rule7 || rule7A || rule8 || rule9 || rule10 || rule11 || rule12;
            // Despite the name, these rules also qualify the summary for Form4806A.
            var complyBCriteria = rule13 || rule17 || rule18;

            if (!(complyACriteria || complyBCriteria || rule14 || rule15 || rule16))
            {
                return null;
            }

            var informative = new Informative4806A();

            MapBase(summary, informative);

            informative.InformativeType = InformativeType.I480_6A;
            // banking uses the same three bands as rules 14 to 16 but ignores withholding; it
            // gates the service amounts and the reimbursement fields below.
            var banking = ValidationA(totalPayments);
            // A column with withholding is reported on Form4806B, so it is zeroed here along with
            // its health-services flag.
            if (i480Ab.AmountWithheld.PaymentsIndividual == 0)
            {
                informative.PmtsSvrsRendByIndividuals = banking ? i480Ab.AmountPaid.PaymentsIndividual : 0.00m;
                informative.HealthServicesIndividuals = banking && i480Ab.HealthServicesIndividuals;
            }
            else
            {
                informative.PmtsSvrsRendByIndividuals = 0.00m;
                informative.HealthServicesIndividuals = false;
            }

            if (i480Ab.AmountWithheld.PaymentsCorporation == 0)
            {
                informative.PmtsSvrsRendByCorporationsAndPartnerships = banking ? i480Ab.AmountPaid.PaymentsCorporation : 0.00m;
                informative.HealthServicesCorporations = banking && i480Ab.HealthServicesCorporations;
            }
            else
            {
                informative.PmtsSvrsRendByCorporationsAndPartnerships = 0.00m;
                informative.HealthServicesCorporations = false;
            }

            // The reimbursement fields are kept when at least one service column has no
            // withholding.
            if (i480Ab.AmountWithheld.PaymentsIndividual == 0 || i480Ab.AmountWithheld.PaymentsCorporation == 0)
            {
                informative.ReimbursedExpenses = banking ? i480Ab.AmountPaid.ReimbursedExpenses : 0.00m;
                informative.ResponsibilityPaymentHealthProviders = banking ? i480Ab.AmountPaid.ResponsibilityPaymentHealthProviders : 0.00m;
                informative.SpecialContributionProfessionalAdvisoryAct482013 = banking ? i480Ab.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013 : 0.00m;
            }
            else
            {
                informative.ReimbursedExpenses = 0.00m;
                informative.ResponsibilityPaymentHealthProviders = 0.00m;
                informative.SpecialContributionProfessionalAdvisoryAct482013 = 0.00m;
            }
            
            // These amounts are copied regardless of the banking bands; only the interest and
            // other-payment lines depend on withholding.
            informative.CommissionsAndFees = i480Ab.AmountPaid.Commissions;
            informative.Rents = i480Ab.AmountPaid.Rents;
            informative.InterestSection04 = i480Ab.AmountWithheld.InterestSection04 == 0.00m ? i480Ab.AmountPaid.InterestSection04 : 0.00m;
            informative.InterestSection05B = i480Ab.AmountWithheld.InterestSection05B == 0.00m ? i480Ab.AmountPaid.InterestSection05B : 0.00m;
            informative.Dividends = i480Ab.AmountPaid.DividendsNoWithholding;
            informative.CapitalGainDistributions = i480Ab.AmountPaid.CapitalGainDistributions;
            informative.OtherPayments = i480Ab.AmountWithheld.OtherPayments == 0.00m ? i480Ab.AmountPaid.OtherPayments : 0.00m;
            informative.GrossProceeds = i480Ab.AmountPaid.GrossProceeds;
            informative.DebtDischarge = i480Ab.AmountPaid.DebtDischarge;
            informative.InsurancePremiumsPaid = i480Ab.AmountPaid.InsurancePremiumsPaid;
            informative.TelecommunicationServicesPaid = i480Ab.AmountPaid.TelecommunicationServicesPaid;
            informative.AdvertisingPaid = i480Ab.AmountPaid.AdvertisingPaid;
            informative.PaymentsInternetCableSatelliteTelevision = i480Ab.AmountPaid.PaymentsInternetCableSatelliteTelevision;
            informative.Royalties = i480Ab.AmountPaid.Royalties;
            
            // Passing the qualifying rules does not ensure a non-empty form. Example: a 2000
            // service total with nothing withheld, the flag off and only reimbursed expenses
            // passes rule17, but banking is false, so every amount is zero and no Form4806A is
            // returned. The health flags and the special contribution are not part of this test.
            if (informative.PmtsSvrsRendByIndividuals + informative.PmtsSvrsRendByCorporationsAndPartnerships == 0 &&
                informative.CommissionsAndFees == 0.00m && informative.Rents == 0.00m && informative.InterestSection04 == 0.00m && informative.InterestSection05B == 0.00m &&
                informative.Dividends == 0.00m && informative.GrossProceeds == 0.00m && informative.DebtDischarge == 0.00m && informative.CapitalGainDistributions == 0.00m &&
                informative.OtherPayments == 0.00m && informative.InsurancePremiumsPaid == 0.00m && informative.TelecommunicationServicesPaid == 0.00m && informative.AdvertisingPaid == 0.00m &&
                informative.PaymentsInternetCableSatelliteTelevision == 0.00m && informative.Royalties == 0.00m && informative.ReimbursedExpenses == 0.0m &&
                informative.ResponsibilityPaymentHealthProviders == 0.0m)
            {
                return null;
            }

            return informative;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so each band is tested as a whole. A total of exactly
        /// 1500 passes through the middle band; 1500.01 passes only when _allowMoreThan1500InA is
        /// true.
        /// </summary>
        private bool ValidationA(decimal totalPayments)
        {
            return totalPayments < 500.00m && _includeLessThan500 ||
                   totalPayments >= 500.00m && totalPayments <= 1500.00m ||
                   totalPayments > 1500.00m && _allowMoreThan1500InA;
        }

        private Informative4806B MapToB(Payment summary)
        {
            if (summary?.Informative == null)
            {
                return null;
            }

            var i480Ab = summary.Informative as I480_6AB;

            if (i480Ab == null)
            {
                return null;
            }

            // The counterpart of A's upper band: a service total strictly above 1500 goes to B
            // unless A is allowed to carry it.
            var rule1 = i480Ab.AmountPaid.PaymentsIndividual +
                        i480Ab.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA;

            var rule2 = i480Ab.AmountWithheld.PaymentsIndividual > 0;
            var rule3 = i480Ab.AmountWithheld.PaymentsCorporation > 0;
            var rule4 = i480Ab.AmountPaid.PaymentsJudicial > 0;
            var rule5 = i480Ab.AmountPaid.DividendsWithhold10 > 0;
            var rule6 = i480Ab.AmountPaid.DividendsWithhold15 > 0;
            var rule7 = i480Ab.AmountPaid.DividendsIndustrial > 0;
            var rule8 = i480Ab.AmountPaid.CompensationPaidSport > 0;
            var rule9 = i480Ab.AmountPaid.DividendsAct142017 > 0;
            var rule10 = i480Ab.AmountWithheld.OtherPayments > 0;
            var rule11 = i480Ab.AmountWithheld.InterestSection04 > 0;
            var rule12 = i480Ab.AmountWithheld.InterestSection05B > 0;
            // Reimbursed expenses and health-provider payments qualify B only when ValidationB
            // holds, meaning there is service withholding or the unallowed over-1500 total.
            var rule13 = i480Ab.AmountPaid.ReimbursedExpenses > 0 && ValidationB(i480Ab);
            var rule14 = i480Ab.AmountPaid.ResponsibilityPaymentHealthProviders > 0 && ValidationB(i480Ab);

            if (!(rule1 || rule2 || rule3 || rule4 || rule5 || rule6 || rule7 || rule8 || rule9 || rule10 || rule11 || rule12 || rule13 || rule14))
            {
                return null;
            }

            var informative = new Informative4806B();

            MapBase(summary, informative);

            informative.InformativeType = InformativeType.I480_6B;
            informative.DividendsPercent = i480Ab.DividendsPercent;

            // Each service column's paid amount is copied only under the same test as
            // ValidationIndividualsB or ValidationCorporationB. Withheld amounts are always
            // copied.
            informative.AmountPaid.PmtsSvrsRendByIndividuals = i480Ab.AmountPaid.PaymentsIndividual +
                        i480Ab.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA ||
                        i480Ab.AmountWithheld.PaymentsIndividual > 0 ?
                        i480Ab.AmountPaid.PaymentsIndividual : 0.00m;

            informative.AmountWithheld.PmtsSvrsRendByIndividuals = i480Ab.AmountWithheld.PaymentsIndividual;

            informative.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships = i480Ab.AmountPaid.PaymentsIndividual +
                        i480Ab.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA ||
                        i480Ab.AmountWithheld.PaymentsCorporation > 0 ?
                        i480Ab.AmountPaid.PaymentsCorporation : 0.00m;

            informative.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships = i480Ab.AmountWithheld.PaymentsCorporation;

            informative.AmountPaid.PmtsJudicialOrExtraJudicialIndemn = i480Ab.AmountPaid.PaymentsJudicial;
            informative.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn = i480Ab.AmountWithheld.PaymentsJudicial;

            informative.AmountPaid.Dividends5 = i480Ab.AmountPaid.DividendsWithhold10;
            informative.AmountWithheld.Dividends5 = i480Ab.AmountWithheld.DividendsWithhold10;

            informative.AmountPaid.Dividends15 = i480Ab.AmountPaid.DividendsWithhold15;
            informative.AmountWithheld.Dividends15 = i480Ab.AmountWithheld.DividendsWithhold15;

            informative.AmountPaid.CompensationPaidByIntlAsscFedSportTeam = i480Ab.AmountPaid.CompensationPaidSport;
            informative.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam = i480Ab.AmountWithheld.CompensationPaidSport;

            // The paid interest appears here only when some was withheld, which mirrors A's
            // zero-withholding test; with non-negative withholding the amount lands on just one of
            // the two forms.
            informative.AmountPaid.InterestUnderSection1023_04 = i480Ab.AmountWithheld.InterestSection04 > 0 ?
                i480Ab.AmountPaid.InterestSection04 : 0.00m;

            informative.AmountWithheld.InterestUnderSection1023_04 = i480Ab.AmountWithheld.InterestSection04;

            informative.AmountPaid.InterestUnderSection1023_05b = i480Ab.AmountWithheld.InterestSection05B > 0 ?
                i480Ab.AmountPaid.InterestSection05B : 0.00m;

            informative.AmountWithheld.InterestUnderSection1023_05b = i480Ab.AmountWithheld.InterestSection05B;

            informative.AmountPaid.DividendsIndustrialDevelopIncome = i480Ab.AmountPaid.DividendsIndustrial;
            informative.AmountWithheld.DividendsIndustrialDevelopIncome = i480Ab.AmountWithheld.DividendsIndustrial;

            informative.AmountPaid.DividendsAct142017 = i480Ab.AmountPaid.DividendsAct142017;
            informative.AmountWithheld.DividendsAct142017 = i480Ab.AmountWithheld.DividendsAct142017;

            informative.AmountPaid.OtherPayments = i480Ab.AmountWithheld.OtherPayments > 0 ?
                i480Ab.AmountPaid.OtherPayments : 0.00m;

            informative.AmountWithheld.OtherPayments = i480Ab.AmountWithheld.OtherPayments;

            // The reimbursement, special contribution and health-provider amounts are all gated by
            // ValidationB, matching rules 13 and 14.
            informative.AmountPaid.ReimbursedExpenses = ValidationB(i480Ab) ? i480Ab.AmountPaid.ReimbursedExpenses : 0.00m;

            informative.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013 = ValidationB(i480Ab) ? i480Ab.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013 : 0.00m;

            informative.AmountPaid.ResponsibilityPaymentHealthProviders = ValidationB(i480Ab) ?
                i480Ab.AmountPaid.ResponsibilityPaymentHealthProviders : 0.00m;

            // Each column's health and physician flags are kept only when that column itself is
            // reported on B.
            informative.HealthServicesIndividual = ValidationIndividualsB(i480Ab) && i480Ab.HealthServicesIndividuals;
            informative.HealthServicesCorporations = ValidationCorporationB(i480Ab) && i480Ab.HealthServicesCorporations;
            informative.PhysiciansIndividualsAct142017 = ValidationIndividualsB(i480Ab) && i480Ab.PhysiciansIndividualsAct142017;
            informative.PhysiciansCorporationsAct142017 = ValidationCorporationB(i480Ab) && i480Ab.PhysiciansCorporationsAct142017;

            return informative;
        }

        /// <summary>
        /// True when the individual column belongs on B, either through its own withholding or
        /// through the over-1500 total with the flag off.
        /// </summary>
        private bool ValidationIndividualsB(I480_6AB i480Ab)
        {
            return i480Ab.AmountPaid.PaymentsIndividual +
                        i480Ab.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA ||
                        i480Ab.AmountWithheld.PaymentsIndividual > 0;
        }

        /// <summary>
        /// Same as ValidationIndividualsB, but for the corporation column's withholding.
        /// </summary>
        private bool ValidationCorporationB(I480_6AB i480Ab)
        {
            return i480Ab.AmountPaid.PaymentsIndividual +
                        i480Ab.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA ||
                        i480Ab.AmountWithheld.PaymentsCorporation > 0;
        }

        /// <summary>
        /// Combines both column tests: any service withholding, or a total above 1500 while A may
        /// not carry it.
        /// </summary>
        private bool ValidationB(I480_6AB i480Ab)
        {
            return i480Ab.AmountPaid.PaymentsIndividual +
                                i480Ab.AmountPaid.PaymentsCorporation > 1500 && !_allowMoreThan1500InA ||
                                i480Ab.AmountWithheld.PaymentsIndividual > 0 ||
                                i480Ab.AmountWithheld.PaymentsCorporation > 0;
        }
    }
}
