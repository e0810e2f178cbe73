/*
 * Declares a disposable lookup that resolves services by type, singly or all at once, with TryGet
 * variants and injection into existing instances.
 */
using System;
using System.Collections.Generic;

namespace LINQPad.OpenAccess.Infrastructure
{
    public interface IServiceLocator : IDisposable
    {
        object Get(Type serviceType);

        T Get<T>();

        IEnumerable<T> GetAll<T>();

        void Inject(object instance);

        object TryGet(Type serviceType);

        T TryGet<T>();
    }
}
