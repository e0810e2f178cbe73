/*
 * Creates an instance of each FluentMetadataSource subclass in an assembly that has a public
 * parameterless constructor, and labels it with the subclass's name and namespace. Candidates come
 * from the reflection service's metadata source types and are narrowed here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;
using Telerik.OpenAccess.Metadata.Fluent;

namespace LINQPad.OpenAccess.Metadata.Reflection.Locators
{
    public class FluentMetadataSourceLocator : IMetadataSourceLocator
    {
        #region Private/sealed Fields/Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IReflectionService _reflectionService;

        private IMetadataSourceInfoWithSource CreateMetadataSourceInfoWithSource(Type type, FluentMetadataSource metadataSource)
        {
            return new MetadataSourceInfoWithSource(type.Name, type.Namespace, metadataSource);
        }

        private bool IsCustomFluentMetadataSourceType(Type type)
        {
            if (type == null || type.IsValueType)
            {
                return false;
            }

            // IsSubclassOf excludes FluentMetadataSource itself, so only derived types pass.
            return type.IsSubclassOf(typeof(FluentMetadataSource));
        }

        #endregion

        public FluentMetadataSourceLocator(IReflectionService reflectionService)
        {
            Guard.ArgumentNotNull(reflectionService, "reflectionService");
            _reflectionService = reflectionService;
        }

        public IEnumerable<IMetadataSourceInfoWithSource> GetFromAssembly(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");
            // Types without a public parameterless constructor are silently skipped. The rest are
            // constructed during enumeration, so each enumeration creates new instances, and a
            // throwing constructor surfaces at that point as TargetInvocationException.
            var metadataSourceInfos = _reflectionService.GetMetadataSourceTypesFromAssembly(assembly)
                .Where(IsCustomFluentMetadataSourceType)
                .Select(t => new
                             {
                                 Type = t,
                                 Ctor = t.GetConstructor(Type.EmptyTypes)
                             })
                .Where(t => t.Ctor != null)
                .Select(p => CreateMetadataSourceInfoWithSource(p.Type, (FluentMetadataSource)p.Ctor.Invoke(new Object[0])));

            return metadataSourceInfos;
        }
    }
}
