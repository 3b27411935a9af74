// Stand-in for simplyCQRS (no registry serves it): where the bus runs; the server passes Context.Server.
namespace simplyCQRS
{
    public enum Context
    {
        Server
    }
}
