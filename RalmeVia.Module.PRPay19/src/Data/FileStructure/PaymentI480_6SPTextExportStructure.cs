using RalmeVia.Module.PRPay19.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay19.Data.FileStructure {
    /// <summary>
    /// Model for importing data.
    /// 
    /// Use <see cref="PaymentI480_6SPTextExportStructure"/> to export
    /// </summary>
    [FileHelpers.DelimitedRecord(",")]
    public sealed class PaymentI480_6SPTextImportStructure : PaymentI480_6SPTextExportStructure {

        /// <summary>
        /// This must stay the last field. It collects any columns past the inherited ones, so extra
        /// trailing values do not break the import.
        /// </summary>
        [FileHelpers.FieldOptional]
        public string[]  AdditionalGarbage;
    }
    /// <summary>
    /// The four boolean flags come first, then the decimal amounts, all after the base fields.
    /// Their declaration order is the column order in both export and import files.
    /// </summary>
    [FileHelpers.DelimitedRecord(",")]
    public class PaymentI480_6SPTextExportStructure : PaymentBaseTextStructure {
        
        /// <summary>
        /// Pago por servicios médicos
        ///
        /// <remarks>
        /// Only for services in Puerto Rico
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        [FileHelpers.FieldConverter(typeof(BooleanConverter))]
        public bool HealthServices;

        /// <summary>
        /// Part of physicians certified by 14 - 2017
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        [FileHelpers.FieldConverter(typeof(BooleanConverter))]
        public bool PhysiciansAct142017;

        /// <summary>
        /// If the payee has filed Form SC 2781-M or the vendor/provider is authorized to charge sales taxes (1% or 2% or
        /// Local 1% or Municipal add on) or excise taxes (2.5% or 4%)
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        [FileHelpers.FieldConverter(typeof(BooleanConverter))]
        public bool SwornStatementProvider;

        /// <summary>
        /// Payments for outsourcing agreements
        /// </summary>
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        [FileHelpers.FieldConverter(typeof(BooleanConverter))]
        public bool OutsourcedServices;
        /// <summary>
        /// Pago por servicios personales a individuos que residen en Puerto Rico - NO retención
        ///
        /// <remarks>
        /// Only for contractors with tax exceptions
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal PaidServicesIndividualsNotWithholding;
        /// <summary>
        /// Pago por servicios personales a corporaciones y sociedades - NO retención (ACT. 52 SIN RETENCIÓN)
        ///
        /// <remarks>
        /// Only for vendors with tax exceptions
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal PaidServicesCorporationsPartnershipsNotWithholding;

        /// <summary>
        /// Pago por servicios personales a individuos residentes en Puerto Rico - SI retención
        /// 
        /// <remarks>
        /// Only for contractors without tax exceptions
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal PaidServicesIndividualsWithholding;

        /// <summary>
        /// ‘Pago de servicios personales a individuos residentes en Puerto Rico -SI retención_ PREV 2005
        ///
        /// <remarks>
        /// Only for payments before 2005, which were withheld
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal WithheldServicesIndividualsWithholding;

        /// <summary>
        /// Pago por servicios personales a corporaciones y sociedades – SI retención (ACT. 52 CON RETENCIÓN) 
        ///
        /// <remarks>
        /// Only for vendor without tax exceptions
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal PaidServicesCorporationsPartnershipsWithholding;

        /// <summary>
        /// Pago de servicios personales a corporaciones y sociedades – SI retención_ PREV 2005
        ///
        /// <remarks>
        /// Only for payment before 2005, which were already withheld
        /// </remarks>
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal WithheldServicesCorporationsPartnershipsWithholding;

        /// <summary>
        /// ‘Aportación especial por servicios profesionales y de asesoramiento Ley 48 de 2013 (No se incluyen los gastos reembolsados)
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal SpecialContributionProfessionalAdvisoryAct482013;

        /// <summary>
        /// Gastos reembolsados que están incluidos en las partidas 6, 7 y 8
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal ReimbursedExpenses ;

        /// <summary>
        /// Pagos por responsabilidad de proveedores de servicio de salud
        /// </summary>
        [FileHelpers.FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal ResponsibilityPaymentHealthProviders;

    }
}
