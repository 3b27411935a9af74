// Stand-in for simplyCQRS (no registry serves it): the untyped door the bus calls every handler through.
namespace simplyCQRS
{
    internal interface IMessageHandler
    {
        /// <summary>
        /// Runs the handler's Handle on the message; null when Handle returns nothing.
        /// </summary>
        object Handle(object message);
    }
}
