using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    /// <summary>
    /// A contractor payment row of an informative (480.x) payments report; the annual summary
    /// places each row in the month of its pay date.
    /// </summary>
    public interface IPaymentI480Report
    {
        DateTime? PayDate { get; set; }
    }
}
