using System.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Transformers
{
    /// <summary>
    /// A payroll as the last-modified query reads it: its id, its company and when the document
    /// was last stored.
    /// </summary>
    public class PayrollLastModifiedTransformer : AbstractTransformerCreationTask<Payroll_Search.Result>
    {
        public PayrollLastModifiedTransformer()
        {
            TransformResults = payrolls => from p in payrolls
                                           select new { p.Id, p.CompanyId, p.LastModified };
        }
    }
}
