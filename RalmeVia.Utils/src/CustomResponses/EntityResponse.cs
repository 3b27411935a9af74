namespace RalmeVia.Utils.CustomResponses
{
    /// <summary>
    /// A JSON reply that carries the entities read (a list of forms) as its Entity.
    /// </summary>
    public class EntityResponse<T>
    {
        public EntityResponse(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; set; }
    }
}
