using System;

namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    /// <summary>
    /// One sale or transfer of property entry, with its date kept as a nullable DateTime and read
    /// back as yyyy-MM-dd.
    /// </summary>
    public class SaleOrTransferOfPropertyModel
    {
        private DateTime? _saleOrTransferDate;
        public string TypeOfBusiness { get; set; }
        public string PresentOwner { get; set; }
        public string SaleOrTransferDate
        {
            get
            {
                return this._saleOrTransferDate.HasValue ? this._saleOrTransferDate.Value.ToString("yyyy-MM-dd") : null;
            }
            set
            {
                // Null or empty clears the date; other text goes to Convert.ToDateTime, which
                // throws FormatException if it cannot parse it.
                this._saleOrTransferDate = String.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
            }
        }
    }
}
