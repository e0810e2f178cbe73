/*
 * Declares the reflection queries behind discovery: it tests whether a type is a context type or a
 * metadata source type and whether a property is an entity set, and it lists such types in an
 * assembly or the entity sets of a context.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace LINQPad.OpenAccess.Metadata.Reflection
{
    public interface IReflectionService
    {
        #region Methods

        IEnumerable<Type> GetContextTypesFromAssembly(Assembly assembly);

        IEnumerable<EntitySetInfo> GetEntitySetsFromContext(Type contextType);

        IEnumerable<Type> GetMetadataSourceTypesFromAssembly(Assembly assembly);

        bool IsContextType(Type type);

        bool IsEntitySetProperty(PropertyInfo property);

        bool IsMetadataSourceType(Type type);

        #endregion
    }
}
