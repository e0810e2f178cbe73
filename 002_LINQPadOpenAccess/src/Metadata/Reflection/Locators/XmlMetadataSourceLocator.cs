/*
 * Turns every embedded resource whose name ends in .rlinq, ignoring case, into an XML metadata
 * source, deriving its name and namespace from the resource name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata.Reflection.Locators
{
    public class XmlMetadataSourceLocator : IMetadataSourceLocator
    {
        #region Public Constants

        public const String ResourceSuffix = @".rlinq";

        #endregion

        #region Private/sealed Members

        private IMetadataSourceInfoWithSource AssembleMetadataSourceInfoWithSource(String resourceName, Assembly assembly)
        {
            var metadataSource = Telerik.OpenAccess.Metadata.XmlMetadataSource.FromAssemblyResource(assembly, resourceName);
            
            // Example: resource Model.Entities.rlinq in assembly Sample splits into Model,
            // Entities and rlinq, giving the name Entities and the namespace Sample.Model.
            // Entities.rlinq gives the name Entities and an empty namespace.
            var resourceNamePieces = resourceName.Split('.');
            var metadataSourceName = resourceNamePieces[resourceNamePieces.Length - 2];
            var metadataSourceNamespace = String.Empty;

            if (resourceNamePieces.Length > 2)
            {
                // The assembly's simple name is prefixed to the pieces that precede the name
                // piece, joined with dots.
                metadataSourceNamespace = String.Format("{0}.{1}", assembly.GetName().Name, String.Join(".", resourceNamePieces.Take(resourceNamePieces.Length - 2)));
            }

            return new MetadataSourceInfoWithSource(metadataSourceName, metadataSourceNamespace, metadataSource);
        }

        private Boolean IsMetadataResourceName(String resourceName)
        {
            // Null and whitespace-only names are rejected before the suffix test.
            return !String.IsNullOrWhiteSpace(resourceName) && resourceName.EndsWith(ResourceSuffix, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        public IEnumerable<IMetadataSourceInfoWithSource> GetFromAssembly(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");
            
            // Lazy: each resource is loaded only when the sequence is enumerated.
            var metadataSourcesWithSource = assembly.GetManifestResourceNames().Where(IsMetadataResourceName).Select(r => AssembleMetadataSourceInfoWithSource(r, assembly));

            return metadataSourcesWithSource;
        }
    }
}
