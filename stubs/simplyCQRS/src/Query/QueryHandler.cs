// Stand-in for simplyCQRS (no registry serves it): base of the handler of one query type.
namespace simplyCQRS.Query
{
    public abstract class QueryHandler<TQuery, TResult> : IMessageHandler
    {
        public abstract TResult Handle(TQuery query);

        object IMessageHandler.Handle(object message)
        {
            return Handle((TQuery)message);
        }
    }
}
