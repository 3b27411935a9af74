using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// A page of informative returns of one form: the returns of the page, the total count of
    /// matches and how many were skipped before the page.
    /// </summary>
    public interface IInformativeSearchQueryResult<T>
    {
        int Total { get; set; }
        int Skipped { get; set; }
        List<T> Informative480 { get; set; }
    }
}
