namespace RalmeVia.Utils.CustomResponses
{
    /// <summary>
    /// A single value sent as a JSON object, {"Value": ...}, so that plain strings and numbers
    /// reach the client as an object.
    /// </summary>
    public class ValueResponse<T>
    {
        public ValueResponse(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
