// Stand-in for simplyCQRS (no registry serves it): marks a message for Bus.Query.
namespace simplyCQRS.Query
{
    public interface IQuery
    {
    }
}
