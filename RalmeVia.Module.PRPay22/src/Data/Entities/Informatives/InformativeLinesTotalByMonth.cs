namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// An informative's lines totalled month by month: one informative of the same type for each
    /// month of the year, holding that month's totals in its Data.
    /// </summary>
    public class InformativeLinesTotalByMonth<T> where T : InformativeReturnBase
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
