/*
 * Describes one entity set exposed by a context: the context type, the entity type, the property
 * exposing the set, and a name.
 */
using System;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Metadata.Reflection
{
    public class EntitySetInfo
    {
        public EntitySetInfo(Type contextType, Type entityType, PropertyInfo entitySetProperty, String name = null)
        {
            Guard.ArgumentNotNull(contextType, "contextType");
            Guard.ArgumentNotNull(entityType, "entityType");
            Guard.ArgumentNotNull(entitySetProperty, "entitySetProperty");

            ContextType = contextType;
            EntityType = entityType;
            EntitySetProperty = entitySetProperty;
            // The name defaults to the property's name, so an entity set property called Customers
            // is named Customers.
            Name = name ?? entitySetProperty.Name ?? String.Empty;
        }

        public Type ContextType { get; private set; }

        public Type EntityType { get; private set; }

        /// <summary>
        /// Read from the property on each access rather than stored.
        /// </summary>
        public Type EntitySetType { get { return EntitySetProperty.PropertyType; } }

        public PropertyInfo EntitySetProperty { get; private set; }

        public String Name { get; private set; }
    }
}
