namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// One form's lines summed month by month: each month holds the form built from that month's
    /// payments only.
    /// </summary>
    public class InformativeLinesTotalByMonth<T>
    {
        public T January { get; set; }
        public T February { get; set; }
        public T March { get; set; }
        public T April { get; set; }
        public T May { get; set; }
        public T June { get; set; }
        public T July { get; set; }
        public T August { get; set; }
        public T September { get; set; }
        public T October { get; set; }
        public T November { get; set; }
        public T December { get; set; }
    }
}
