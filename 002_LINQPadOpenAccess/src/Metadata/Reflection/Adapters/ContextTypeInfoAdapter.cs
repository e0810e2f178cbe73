/*
 * Builds a ContextTypeInfo for a context type by reflection. It probes the type for a static
 * backend configuration factory method and a static metadata source field, and invokes or reads
 * them to get defaults. It then checks the public constructors for a parameterless one and for one
 * taking a string, a BackendConfiguration and a MetadataSource. A missing member yields null or
 * false rather than an error.
 */
using System;
using System.Linq;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata.Reflection.Adapters
{
    public sealed class ContextTypeInfoAdapter : IContextTypeInfoAdapter
    {
        #region Static Fields/Properties

        /// <summary>
        /// The three parameter types a custom constructor must take, in any order, compared by
        /// exact type equality, so a derived parameter type does not match.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly Type[] _CustomConstructorParameterTypes = new[] 
        { 
            typeof(string), 
            typeof(BackendConfiguration), 
            typeof(MetadataSource) 
        };

        #endregion

        #region Private/sealed Methods

        private BackendConfiguration GetDefaultBackendConfiguration(Type contextType)
        {
            // Only a public static parameterless method named GetBackendConfiguration whose return
            // type is compatible with BackendConfiguration counts. It is actually invoked, so any
            // exception it throws surfaces wrapped in TargetInvocationException.
            var defaultBackendConfigurationGetter = contextType.GetMethod(@"GetBackendConfiguration", BindingFlags.Static | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (defaultBackendConfigurationGetter == null || !typeof(BackendConfiguration).IsAssignableFrom(defaultBackendConfigurationGetter.ReturnType))
            {
                return null;
            }
            var defaultBackendConfiguration = (BackendConfiguration)defaultBackendConfigurationGetter.Invoke(null, new Object[0]);
            return defaultBackendConfiguration;
        }

        private MetadataSource GetDefaultMetadataSource(Type contextType)
        {
            // Reads a non-public static field named metadataSource. A field of a
            // non-MetadataSource type is ignored, and an unset field yields null.
            var defaultMetadataSourceField = contextType.GetField(@"metadataSource", BindingFlags.Static | BindingFlags.NonPublic);
            if (defaultMetadataSourceField == null || !typeof(MetadataSource).IsAssignableFrom(defaultMetadataSourceField.FieldType))
            {
                return null;
            }
            var defaultMetadataSource = (MetadataSource)defaultMetadataSourceField.GetValue(null);
            return defaultMetadataSource;
        }

        private Boolean MatchesRequiredParametersForCustomConstructor(ParameterInfo[] parameters)
        {
            // The three required types are distinct and the count must be three, so a match means
            // the parameters are exactly those types in some order.
            if (parameters == null || parameters.Length != _CustomConstructorParameterTypes.Length)
            {
                return false;
            }

            // For each required type, scan all parameters: a hit breaks to the next required type,
            // and reaching the last parameter without a hit fails. Example: (MetadataSource,
            // string, BackendConfiguration) passes, while (string, string, MetadataSource) fails
            // on BackendConfiguration.
            for (var requiredParameterIndex = 0; requiredParameterIndex < _CustomConstructorParameterTypes.Length; requiredParameterIndex++)
            {
                for (var parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++)
                {
                    if (_CustomConstructorParameterTypes[requiredParameterIndex] == parameters[parameterIndex].ParameterType)
                    {
                        break;
                    }

                    if (parameterIndex == parameters.Length - 1)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        public IContextTypeInfo Adapt(Type contextType)
        {
            Guard.ArgumentNotNull(contextType, "contextType");

            var defaultBackendConfiguration = GetDefaultBackendConfiguration(contextType);
            var defaultMetadataSource = GetDefaultMetadataSource(contextType);

            var hasRequiredConstructor = contextType.GetConstructors().Select(c => new 
                                                                                   {
                                                                                       Constructor = c,
                                                                                       Parameters = c.GetParameters()
                                                                                   }).Where(c => MatchesRequiredParametersForCustomConstructor(c.Parameters)).Any();

            return new ContextTypeInfo(
                contextType,
                defaultBackendConfiguration,
                defaultMetadataSource,
                contextType.GetConstructor(Type.EmptyTypes) != null,
                hasRequiredConstructor);
        }
    }
}
