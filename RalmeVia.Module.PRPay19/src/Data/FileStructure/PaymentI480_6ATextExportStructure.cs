using RalmeVia.Module.PRPay19.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay19.Data.FileStructure {

    /// <summary>
    /// There are fourteen amount columns after the base fields, in this declared order. Each
    /// summary names the tax section that the column reports.
    /// </summary>
    [FileHelpers.DelimitedRecord(",")]
    public class PaymentI480_6ATextExportStructure : PaymentBaseTextStructure {
        /// <summary>
        /// Comisiones, fees u otra contraprestación pagada a agentes o planificadores de merienda - Sección 1043
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal Commissions;

        /// <summary>
        /// Renta de propiedad personal - Sección 1044 
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal Rents;

        /// <summary>
        /// Intereses - Sección 1031, Sección 1131.01(c), Sección 1146.02, Sección 1220.04(d), Sección 1232.04(b), Sección 6091.01(a) 
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal InterestSection04;

        /// <summary>
        /// Intereses - Sección 1062.01 - Pagos a individuos - NO retención
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal InterestSection05B;

        /// <summary>
        /// Dividendos – NO sujetos a retención - Sección 1033.13(a)(1)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal DividendsNoWithholding;

        /// <summary>
        /// Distribución de ganancia de capital - NO sujeta a retención - Sección 1033.13(a)(2)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal CapitalGainDistributions;

        /// <summary>
        /// Cancelación de deuda - Sección 1035.01 y 1033.14 
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal DebtDischarge;

        /// <summary>
        /// Regalías - Secciones 1092.02
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal Royalties;

        /// <summary>
        /// Electrical Power - Sección 1027.09(o)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal ElectricPower;
        
        /// <summary>
        /// Water and Sewage - Sección 1027.09(p)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal WaterAndSewage;

        /// <summary>
        /// Pago para cuotas de asociaciones profesionales - Sección 1062.01(8)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal ProfessionalAssociationsFees;

        /// <summary>
        /// Continuing Education Programs for Professions and Trades – 1062.01(13)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal ContinuingEducationProfessionsTrades;

        /// <summary>
        /// Homeowners Associations Fees Paid - Sección 1062.02 (1)(j)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal HomeownersAssociationsFeesPaid;

        /// <summary>
        /// Other Payments – Asimilables a salarios 1062.04
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal OtherPayments;
        
        /// <summary>
        /// Gross Proceeds from Broker and Barter Exchange – Sección 1062.02(1)(i) y 1092.01(y)
        /// </summary>
        [FileHelpers.FieldConverter( typeof( DecimalOrZeroConverter ), true )]
        [FileHelpers.FieldQuoted(FileHelpers.QuoteMode.OptionalForRead)]
        public decimal GrossProceeds;

    }
}
