// Stand-in for simplyCQRS (no registry serves it): bases of the handler of one saga type, with or without a result.
namespace simplyCQRS.Saga
{
    public abstract class SagaHandler<TSaga> : IMessageHandler
    {
        public abstract void Handle(TSaga saga);

        object IMessageHandler.Handle(object message)
        {
            Handle((TSaga)message);
            return null;
        }
    }

    public abstract class SagaHandler<TSaga, TResult> : IMessageHandler
    {
        public abstract TResult Handle(TSaga saga);

        object IMessageHandler.Handle(object message)
        {
            return Handle((TSaga)message);
        }
    }
}
