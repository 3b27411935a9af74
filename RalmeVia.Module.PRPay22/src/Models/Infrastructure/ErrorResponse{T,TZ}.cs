namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    /// <summary>
    /// Represents an empty page: nothing found, with the total of records and the position asked for
    /// </summary>
    public class ErrorResponse<T, TZ>
    {
        public ErrorResponse(T totalRecords, TZ recordElementNumber)
        {
            TotalRecords = totalRecords;
            RecordElementNumber = recordElementNumber;
        }

        public T TotalRecords { get; set; }
        public TZ RecordElementNumber { get; set; }
    }
}
