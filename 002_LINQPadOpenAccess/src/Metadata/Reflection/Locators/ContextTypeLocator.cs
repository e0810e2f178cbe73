/*
 * Yields one context type info for each context type the reflection service finds in an assembly,
 * built by the injected adapter.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Metadata.Reflection.Adapters;

namespace LINQPad.OpenAccess.Metadata.Reflection.Locators
{
    public class ContextTypeLocator : IContextTypeLocator
    {
        #region Private/sealed Fields/Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IContextTypeInfoAdapter _contextTypeInfoAdapter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IReflectionService _reflectionService;

        #endregion

        public ContextTypeLocator(IContextTypeInfoAdapter contextTypeInfoAdapter, IReflectionService reflectionService)
        {
            Guard.ArgumentNotNull(contextTypeInfoAdapter, "contextTypeInfoAdapter");
            Guard.ArgumentNotNull(reflectionService, "reflectionService");
            _contextTypeInfoAdapter = contextTypeInfoAdapter;
            _reflectionService = reflectionService;
        }

        public IEnumerable<IContextTypeInfo> GetFromAssembly(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");
            // Deferred: adaptation happens during enumeration and repeats on every enumeration.
            // With ContextTypeInfoAdapter this can invoke a context's static
            // GetBackendConfiguration, so materializing the result once, as AssemblyParser.Parse
            // does, avoids repeating that work.
            return _reflectionService.GetContextTypesFromAssembly(assembly).Select(_contextTypeInfoAdapter.Adapt);
        }
    }
}
