/*
 * Reflection queries that find context types, metadata source types and entity set properties. A
 * context type is any non-abstract type assignable to OpenAccessContextBase. An entity set is a
 * public property of a context whose type is IQueryable of some entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata.Reflection
{
    public class ReflectionService : IReflectionService
    {
        #region IReflectionService Members

        public IEnumerable<Type> GetContextTypesFromAssembly(Assembly assembly)
        {
            // Assembly.GetTypes throws ReflectionTypeLoadException if any type in the assembly
            // fails to load.
            var contextTypes = assembly.GetTypes().Where(IsContextType);

            return contextTypes;
        }

        public IEnumerable<EntitySetInfo> GetEntitySetsFromContext(Type contextType)
        {
            var entitySetInfos = contextType.GetProperties()
                .Where(IsEntitySetProperty)
                .Select(prop => new EntitySetInfo(prop.DeclaringType, prop.PropertyType.GetGenericArguments()[0], prop));

            return entitySetInfos;
        }

        public IEnumerable<Type> GetMetadataSourceTypesFromAssembly(Assembly assembly)
        {
            var metadataSourceTypes = assembly.GetTypes().Where(IsMetadataSourceType);

            return metadataSourceTypes;
        }

        public Boolean IsContextType(Type type)
        {
            if (type == null)
            {
                return false;
            }

            return !type.IsAbstract && typeof(OpenAccessContextBase).IsAssignableFrom(type);
        }

        public Boolean IsEntitySetProperty(PropertyInfo property)
        {
            if (property == null)
            {
                return false;
            }

            // The declaring type must itself be a non-abstract context, so properties declared on
            // an abstract base context are excluded.
            if (!IsContextType(property.DeclaringType))
            {
                return false;
            }

            var propertyType = property.PropertyType;
            // A generic class type is rejected here, and a generic interface such as
            // IEnumerable<T> fails the definition check below.
            if (!propertyType.IsInterface || !propertyType.IsGenericType)
            {
                return false;
            }

            return propertyType.GetGenericTypeDefinition() == typeof(IQueryable<>);
        }

        public Boolean IsMetadataSourceType(Type type)
        {
            if (type == null)
            {
                return false;
            }

            return !type.IsAbstract && typeof(MetadataSource).IsAssignableFrom(type);
        }

        #endregion
    }
}
