/*
 * Wraps a Ninject kernel as the driver's service locator. The constructor builds the kernel with
 * extension auto-loading turned off and loads the core driver module. It then loads the UI
 * assembly only if its file sits in the driver's folder, and registers the locator itself as
 * IServiceLocator. Every lookup and injection method forwards to the kernel, and Dispose releases
 * the kernel and clears the field.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Configuration.Modules;
using LINQPad.OpenAccess.Helpers;
using Ninject;

#endregion

namespace LINQPad.OpenAccess.Infrastructure
{
    public class NinjectBasedServiceLocator : IServiceLocator, IDisposable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IKernel _kernel;

        #region Methods

        protected IKernel CreateKernel()
        {
            // With extension loading off, only the modules loaded explicitly in InitializeKernel
            // are present.
            return new StandardKernel(new NinjectSettings {LoadExtensions = false});
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _kernel != null)
            {
                _kernel.Dispose();
                _kernel = null;
            }
        }

        protected string GetDriverPath()
        {
            // The driver folder is the directory holding this assembly, and optional assemblies
            // are looked up beside it.
            return Path.GetDirectoryName(typeof (NinjectBasedServiceLocator).Assembly.Location);
        }

        protected void InitializeKernel(IKernel kernel)
        {
            kernel.Load<LINQPadOpenAccessModule>();
            Assembly assembly;
            // The UI assembly is optional: when its file is absent nothing more is loaded, and the
            // kernel runs with the core module alone.
            if (TryLoadAssemblySafely("LINQPad.OpenAccess.UI.dll", out assembly))
                kernel.Load(new[] {assembly});
            // Binding this instance as a constant gives any component that asks for
            // IServiceLocator this same locator rather than a new one.
            kernel.Bind<IServiceLocator>().ToConstant(this);
        }

        protected bool TryLoadAssemblySafely(string assemblyName, out Assembly assembly)
        {
            Guard.ArgumentNotNullOrEmpty(assemblyName, "assemblyName");

            string assemblyPath = Path.Combine(GetDriverPath(), assemblyName);
            // Existence is checked first, so a missing optional file yields false instead of a
            // load failure.
            if (!System.IO.File.Exists(assemblyPath))
            {
                assembly = null;
                return false;
            }

            assembly = DataContextDriver.LoadAssemblySafely(assemblyPath);
            return true;
        }

        #endregion

        #region IServiceLocator Members

        public object Get(Type serviceType)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            return _kernel.Get(serviceType);
        }

        public T Get<T>()
        {
            return _kernel.Get<T>();
        }

        public IEnumerable<T> GetAll<T>()
        {
            return _kernel.GetAll<T>();
        }

        public void Inject(object instance)
        {
            Guard.ArgumentNotNull(instance, "instance");
            _kernel.Inject(instance);
        }

        public T TryGet<T>()
        {
            // Unlike Get, Ninject's TryGet returns null or default when the type cannot be
            // resolved, rather than throwing.
            return _kernel.TryGet<T>();
        }

        public object TryGet(Type serviceType)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            return _kernel.TryGet(serviceType);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Constructors

        public NinjectBasedServiceLocator()
        {
            // The kernel must exist before InitializeKernel, which loads modules into it and binds
            // this locator.
            _kernel = CreateKernel();
            InitializeKernel(_kernel);
        }

        #endregion

        #region Properties

        protected IKernel Kernel
        {
            get { return _kernel; }
        }

        #endregion
    }
}
