/*
 * Describes a discovered context type: its name and Type, which constructors it offers, and the
 * default backend configuration, metadata source and mapping kind it carries.
 */
using System;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata
{
    public interface IContextTypeInfo
    {
        #region Properties

        Type ContextType
        {
            get;
        }

        BackendConfiguration DefaultBackendConfiguration
        {
            get;
        }

        MetadataSource DefaultMetadataSource
        {
            get;
        }

        bool HasCustomConstructor
        {
            get;
        }

        bool HasDefaultConstructor
        {
            get;
        }

        /// <summary>
        /// Nullable, so a context type may report no mapping kind at all.
        /// </summary>
        MappingDefinitionType? MappingType
        {
            get;
        }

        string Name
        {
            get;
        }

        #endregion
    }
}
