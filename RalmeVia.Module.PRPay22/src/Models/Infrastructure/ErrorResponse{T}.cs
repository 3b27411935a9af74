namespace RalmeVia.Module.PRPay22.Models.Infrastructure
{
    /// <summary>
    /// Represents an error carrying the given value as its error
    /// </summary>
    public class ErrorResponse<T>
    {
        public ErrorResponse(T error)
        {
            Error = error;
        }

        /// <summary>
        /// The error
        /// </summary>
        public T Error { get; set; }
    }
}
