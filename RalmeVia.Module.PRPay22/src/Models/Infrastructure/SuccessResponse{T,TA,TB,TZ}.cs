namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    /// <summary>
    /// Represents a successfull response: one record of a list, with the total of records, its
    /// position and extra info
    /// </summary>
    public class SuccessResponse<T, TA, TB, TZ>
        where T : class
    {
        public SuccessResponse(T data, TA totalRecords, TB recordElementNumber, TZ extra)
        {
            Exist = true;
            Data = data;
            TotalRecords = totalRecords;
            RecordElementNumber = recordElementNumber;
            Extra = extra;
        }

        public bool Exist { get; set; }
        public T Data { get; set; }
        public TA TotalRecords { get; set; }
        public TB RecordElementNumber { get; set; }
        public TZ Extra { get; set; }
    }
}
