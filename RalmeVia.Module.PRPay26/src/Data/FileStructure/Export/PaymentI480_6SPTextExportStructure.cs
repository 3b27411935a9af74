/*
 * Represents one comma-delimited export row that extends PaymentBaseTextStructure with five yes/no
 * flags and nine service amounts. The flags are formatted by BooleanConverter and the amounts by
 * DecimalOrZeroConverter, and all of them are always quoted. FileHelpers writes the fields as
 * columns in declaration order, so four flags lead the block and the fifth comes after every
 * amount.
 */
using FileHelpers;
using RalmeVia.Module.PRPay26.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay26.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_6SPTextExportStructure : PaymentBaseTextStructure
    {
        [FieldQuoted, FieldConverter(typeof(BooleanConverter))]
        public bool HealthServices;
        [FieldQuoted, FieldConverter(typeof(BooleanConverter))]
        public bool PhysiciansAct142017;
        [FieldQuoted, FieldConverter(typeof(BooleanConverter))]
        public bool SwornStatementProvider;
        [FieldQuoted, FieldConverter(typeof(BooleanConverter))]
        public bool OutsourcedServices;

        /// <summary>
        /// Amounts without withholding come first, individuals and then corporations and
        /// partnerships. Each is converted by DecimalOrZeroConverter constructed with true.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal PaidServicesIndividualsNotWithholding;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal PaidServicesCorporationsPartnershipsNotWithholding;

        /// <summary>
        /// Amounts under withholding are laid out as paid then withheld, first for individuals and
        /// then for corporations and partnerships, so these four columns must keep that order in
        /// the row.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal PaidServicesIndividualsWithholding;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal WithheldServicesIndividualsWithholding;


        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal PaidServicesCorporationsPartnershipsWithholding;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal WithheldServicesCorporationsPartnershipsWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal SpecialContributionProfessionalAdvisoryAct482013;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal ReimbursedExpenses;
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal ResponsibilityPaymentHealthProviders;

        /// <summary>
        /// This flag sits after the amount columns rather than with the four flags at the top, so
        /// it is the row's final column.
        /// </summary>
        [FieldQuoted, FieldConverter(typeof(BooleanConverter))]
        public bool HealthProfessionalsLett201;
    }
}
