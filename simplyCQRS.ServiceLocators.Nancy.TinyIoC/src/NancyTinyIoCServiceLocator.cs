/*
 * Adapts a Nancy TinyIoC container to IServiceLocator by passing each resolve and register call
 * unchanged to the wrapped container, which holds all registrations.
 */
using System;

namespace simplyCQRS.ServiceLocators.Nancy.TinyIoC {

    /// <summary>
    /// ServiceLocator for Nancy.TinyIoC
    /// </summary>
	public class NancyTinyIoCServiceLocator : IServiceLocator {
		private readonly global::Nancy.TinyIoc.TinyIoCContainer _container;

		/// <summary>
		/// The container is kept by reference with no null check, so a null container fails only on
		/// first use.
		/// </summary>
		public NancyTinyIoCServiceLocator(global::Nancy.TinyIoc.TinyIoCContainer container) {
			_container = container;
		}

		#region IServiceLocator Members

		public object Resolve(Type implType) {
			return _container.Resolve(implType);
		}

		public void Register(Type serviceType, Type implType) {
			_container.Register(serviceType, implType);
		}

		#endregion
	}
}
