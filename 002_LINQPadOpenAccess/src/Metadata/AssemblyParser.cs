/*
 * Finds the OpenAccess context types and metadata sources in an assembly by calling the injected
 * locators and concatenating their results. The locator lists are copied into arrays once, at
 * construction. Parse takes either a loaded assembly or a file path. It gathers context types
 * first, gathers metadata sources only if at least one context type was found, and bundles both
 * arrays into a parse result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Metadata.Reflection;
using LINQPad.OpenAccess.Metadata.Reflection.Adapters;

namespace LINQPad.OpenAccess.Metadata
{
    public class AssemblyParser : IAssemblyParser
    {
        #region Private/sealed Fields/Properties

        private readonly IContextTypeLocator[] _contextTypeLocators;
        private readonly IMetadataSourceLocator[] _metadataSourceLocators;

        #endregion

        public AssemblyParser(IEnumerable<IContextTypeLocator> contextTypeLocators, IEnumerable<IMetadataSourceLocator> metadataSourceLocators)
        {
            Guard.ArgumentNotNull(contextTypeLocators, "contextTypeLocators");
            Guard.ArgumentNotNull(metadataSourceLocators, "metadataSourceLocators");
            _contextTypeLocators = contextTypeLocators.ToArray();
            _metadataSourceLocators = metadataSourceLocators.ToArray();
        }

        #region IAssemblyParser Members

        /// <summary>
        /// Returns the parser's own array, so changing its elements affects later discovery calls.
        /// </summary>
        public IContextTypeLocator[] ContextTypeLocators
        {
            get { return _contextTypeLocators; }
        }

        public IMetadataSourceLocator[] MetadataSourceLocators
        {
            get { return _metadataSourceLocators; }
        }

        public IEnumerable<IContextTypeInfo> DiscoverContextTypes(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");

            // Lazy: the locators run only when the result is enumerated, and again on every
            // enumeration, though the guard above still fires at call time.
            var contextTypeInfos = _contextTypeLocators.SelectMany(c => c.GetFromAssembly(assembly));

            return contextTypeInfos;
        }

        public IEnumerable<IMetadataSourceInfoWithSource> DiscoverMetadataSources(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");

            var metadataSourcesWithSource = _metadataSourceLocators.SelectMany(c => c.GetFromAssembly(assembly));

            return metadataSourcesWithSource;
        }

        public IAssemblyParseResult Parse(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");

            // Materialized once, so the emptiness check and the result share a single pass over
            // the locators.
            var contextTypeInfos = DiscoverContextTypes(assembly).ToArray();
            if (contextTypeInfos.Length == 0)
            {
                // An assembly without context types yields the shared empty result, and the
                // metadata source locators are never run.
                return AssemblyParseResult.Empty;
            }

            var metadataSourceInfosWithSource = DiscoverMetadataSources(assembly).ToArray();
            return new AssemblyParseResult(contextTypeInfos, metadataSourceInfosWithSource);
        }

        public IAssemblyParseResult Parse(String assemblyFile)
        {
            Guard.ArgumentNotNullOrEmpty(assemblyFile, "assemblyFile");

            // A missing file is reported as FileNotFoundException before any load is attempted.
            if (!System.IO.File.Exists(assemblyFile))
            {
                throw new System.IO.FileNotFoundException(String.Format("No such assembly '{0}' !", assemblyFile), assemblyFile);
            }
            var assembly = LINQPad.Extensibility.DataContext.DataContextDriver.LoadAssemblySafely(assemblyFile);
            return Parse(assembly);
        }

        #endregion
    }
}
