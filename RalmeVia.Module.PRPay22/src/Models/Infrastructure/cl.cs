namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    /// <summary>
    /// Wraps a single value so a route answers a JSON object ({"license": value}) instead of a
    /// bare string, in the shape the 480.6B.1 licence route answers.
    /// </summary>
    public class cl<T>
    {
        public cl(T license)
        {
            this.license = license;
        }

        public T license { get; set; }
    }
}
