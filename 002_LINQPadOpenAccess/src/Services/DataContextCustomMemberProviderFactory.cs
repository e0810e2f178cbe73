/*
 * Builds a LINQPad ICustomMemberProvider for OpenAccess entities, which controls which member
 * values are shown when an entity is dumped. The entity's persistence manager yields its object
 * scope. That scope lists the members in the Hollow state. Those members are shown as null instead
 * of being read through their property descriptors. Properties come from the scope's extended type
 * descriptor when available, otherwise from a per-type TypeDescriptor cache. Entities with no
 * reachable scope get no provider, leaving display to the default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Telerik.OpenAccess;
using Telerik.OpenAccess.ComponentModel;
using Telerik.OpenAccess.SPI;
using Telerik.OpenAccess.SPI.dataobjects;

using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Services.Internal;
using LINQPad.OpenAccess.Helpers;
using System.Diagnostics;

namespace LINQPad.OpenAccess.Services
{
    public class DataContextCustomMemberProviderFactory : IDataContextCustomMemberProviderFactory
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<Type, PropertyDescriptorCollection> _typeProperties = new Dictionary<Type, PropertyDescriptorCollection>();

        private PropertyDescriptorCollection GetPropertiesForType(Type entityType)
        {
            Guard.ArgumentNotNull(entityType, "entityType");

            PropertyDescriptorCollection properties;
            if (!_typeProperties.TryGetValue(entityType, out properties))
                _typeProperties[entityType] = properties = TypeDescriptor.GetProperties(entityType);

            return properties;
        }

        public bool TryGetCustomMemberProviderFor(PersistenceCapable entity, out ICustomMemberProvider memberProvider)
        {
            IList<string> notLoadedMembers;
            // Requires a scope that returns a non-null Hollow member list. An empty list still
            // produces a provider, but one with no ignore function.
            if (TryGetNotLoadedNavigationPropertyNames(entity, out notLoadedMembers))
            {
                ICustomTypeDescriptor customTypeDescriptor;
                TryGetCustomTypeDescriptorFromEntity(entity, out customTypeDescriptor);
                // A null descriptor from the scope also falls back to the cached per-type
                // properties.
                var properties = customTypeDescriptor == null ? GetPropertiesForType(entity.GetType()) : customTypeDescriptor.GetProperties();

                Func<object, PropertyDescriptor, object> ignoreMemberFunc = null;
                if (notLoadedMembers != null && notLoadedMembers.Count > 0)
                    ignoreMemberFunc =  (e, p) => notLoadedMembers.Contains(p.DisplayName) ? null : p.GetValue(e);

                memberProvider = new ConstantPropertyMemberProvider(entity, properties, ignoreMemberFunc);
                return true;
            }

            memberProvider = null;
            return false;
        }

        protected bool TryGetCustomTypeDescriptorFromEntity(PersistenceCapable entity, out ICustomTypeDescriptor customTypeDescriptor)
        {
            IExtendedObjectScope objectScope;
            if (TryGetScopeFromEntity<IExtendedObjectScope>(entity, out objectScope))
                if (objectScope.ExtendedPersistenceManager != null)
                {
                    customTypeDescriptor = objectScope.ExtendedPersistenceManager.UserVisibleMetaData.GetExtendedTypeDescriptor(entity);
                    return true;
                }

            customTypeDescriptor = null;
            return false;
        }

        protected bool TryGetNotLoadedNavigationPropertyNames(PersistenceCapable entity, out IList<string> notLoadedNavigationProperties)
        {
            IObjectScope objectScope;
            if (TryGetScopeFromEntity<IObjectScope>(entity, out objectScope))
            {
                // Collects the names of members the scope reports in the Hollow state. A list is
                // reused as is; any other sequence is materialised once.
                var members = objectScope.GetMemberNames(entity, Telerik.OpenAccess.ObjectState.Hollow);
                if (members != null)
                {
                    notLoadedNavigationProperties = members as IList<string> ?? members.ToList();
                    return true;
                }
            }

            notLoadedNavigationProperties = null;
            return false;
        }

        protected bool TryGetScopeFromEntity<TScope>(PersistenceCapable entity, out TScope scope) where TScope : class,IObjectScope
        {
            if (entity != null)
            {
                // The scope is stored as the persistence manager's user object. An entity with no
                // manager, or whose user object is not a TScope, yields false.
                var pm = entity.OpenAccessEnhancedGetPersistenceManager();
                if (pm != null)
                {
                    if ((scope = pm.getUserObject() as TScope) != null)
                        return true;
                }
            }

            scope = null;
            return false;
        }

        public ICustomMemberProvider GetCustomDisplayMemberProvider(object objectToWrite)
        {
            // Objects that are not PersistenceCapable, and null, get no custom provider.
            PersistenceCapable entity = objectToWrite as PersistenceCapable;
            if (entity == null)
                return null;

            ICustomMemberProvider provider;
            if (TryGetCustomMemberProviderFor(entity, out provider))
                return provider;

            return null;
        }
    }
}
