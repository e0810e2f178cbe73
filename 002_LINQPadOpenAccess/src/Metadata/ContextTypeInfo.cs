/*
 * Immutable description of a context type: the type itself, its default backend configuration and
 * metadata source, which of two constructor kinds it offers, and a display name.
 */
using System;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata
{
    public class ContextTypeInfo : IContextTypeInfo
    {
        private readonly Type _contextType;
        private readonly Boolean _hasDefaultConstructor;
        private readonly Boolean _hasCustomConstructor;
        private readonly BackendConfiguration _defaultBackendConfiguration;
        private readonly MetadataSource _defaultMetadataSource;
        private readonly String _name;

        /// <summary>
        /// Only contextType is required; the backend configuration and metadata source may be null.
        /// The name falls back to the type's simple name, so Sample.Data.MyContext is named
        /// MyContext.
        /// </summary>
        public ContextTypeInfo(Type contextType, BackendConfiguration defaultBackendConfiguration, 
            MetadataSource defaultMetadataSource, Boolean hasDefaultConstructor, Boolean hasCustomConstructor, String name = null)
        {
            if (contextType == null)
            {
                throw new ArgumentNullException("contextType");
            }

            _contextType = contextType;
            _hasDefaultConstructor = hasDefaultConstructor;
            _hasCustomConstructor = hasCustomConstructor;
            _defaultBackendConfiguration = defaultBackendConfiguration;
            _defaultMetadataSource = defaultMetadataSource;
            _name = name ?? contextType.Name;
        }

        public Type ContextType
        {
            get { return _contextType; }
        }

        public BackendConfiguration DefaultBackendConfiguration
        {
            get { return _defaultBackendConfiguration; }
        }

        public MetadataSource DefaultMetadataSource
        {
            get { return _defaultMetadataSource; }
        }

        public Boolean HasCustomConstructor
        {
            get { return _hasCustomConstructor; }
        }

        public Boolean HasDefaultConstructor
        {
            get { return _hasDefaultConstructor; }
        }

        public MappingDefinitionType? MappingType
        {
            // Derived on each read: null when there is no default metadata source, otherwise the
            // kind reported by GetMappingDefinitionType. That method throws NotSupportedException
            // for an unrecognized source type, so this getter can throw.
            get
            {
                if (_defaultMetadataSource == null)
                {
                    return null;
                }

                return _defaultMetadataSource.GetMappingDefinitionType();
            }
        }

        public String Name
        {
            get { return _name; }
        }
    }
}
