// Stand-in for simplyCQRS (no registry serves it): marks a message for Bus.Execute.
namespace simplyCQRS.Saga
{
    public interface ISaga
    {
    }
}
