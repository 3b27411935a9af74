using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// Sums a form's payments month by month into the MonthlySummary the form carries.
    /// </summary>
    public interface IMonthlySummary
    {
        MonthlySummary GetMonthlySummary(List<Payment> payments);
    }
}
