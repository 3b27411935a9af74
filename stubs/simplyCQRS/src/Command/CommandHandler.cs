// Stand-in for simplyCQRS (no registry serves it): base of the handler of one command type.
namespace simplyCQRS.Command
{
    public abstract class CommandHandler<TCommand> : IMessageHandler
    {
        public abstract void Handle(TCommand command);

        object IMessageHandler.Handle(object message)
        {
            Handle((TCommand)message);
            return null;
        }
    }
}
