namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    /// <summary>
    /// The list whose paging settings UpdatePagingModelSaga fills in and keeps.
    /// </summary>
    public enum PagingEntity
    {
        Company,
        Employee,
        Payroll,
        Contractor,
        Payment,
        Preparer
    }
}
