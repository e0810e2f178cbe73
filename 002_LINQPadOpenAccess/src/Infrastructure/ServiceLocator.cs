using System;

namespace LINQPad.OpenAccess.Infrastructure
{
    /// <summary>
    /// The process-wide service locator, created on first use.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Lazy<IServiceLocator> _current = new Lazy<IServiceLocator>(() => new NinjectBasedServiceLocator());

        public static IServiceLocator Current
        {
            get { return _current.Value; }
        }
    }
}
