namespace RalmeVia.Utils.CustomResponses
{
    /// <summary>
    /// A JSON reply that carries one value (a result, a model or an error message) as its Data.
    /// </summary>
    public class DataResponse<T>
    {
        public DataResponse(T data)
        {
            Data = data;
        }

        public T Data { get; set; }
    }
}
