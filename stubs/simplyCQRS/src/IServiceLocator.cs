// Stand-in for simplyCQRS (no registry serves it): the container the bus builds handlers through.
using System;

namespace simplyCQRS
{
    public interface IServiceLocator
    {
        object Resolve(Type implType);

        void Register(Type serviceType, Type implType);
    }
}
