// Stand-in for simplyCQRS (no registry serves it): marks a message for Bus.Send.
namespace simplyCQRS.Command
{
    public interface ICommand
    {
    }
}
