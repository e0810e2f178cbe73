/*
 * Supplies the names, types and values of a fixed list of property descriptors for one object,
 * with the three sequences in the same order so that each position describes one property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Services.Internal
{
    /// <summary>
    /// Shows a fixed set of properties of one object; values come from the value getter when one is given.
    /// </summary>
    public class ConstantPropertyMemberProvider : ICustomMemberProvider
    {
        private readonly object _instance;
        private readonly PropertyDescriptor[] _properties;
        private readonly Func<object, PropertyDescriptor, object> _valueGetter;

        public ConstantPropertyMemberProvider(object instance, PropertyDescriptorCollection properties, Func<object, PropertyDescriptor, object> valueGetter = null)
        {
            Guard.ArgumentNotNull(instance, "instance");
            Guard.ArgumentNotNull(properties, "properties");
            _instance = instance;
            // The descriptors are copied to an array once, so later enumerations keep the same
            // order and count.
            _properties = properties.Cast<PropertyDescriptor>().ToArray();
            // Without a getter, each value is read with PropertyDescriptor.GetValue on the
            // instance.
            _valueGetter = valueGetter ?? ((e, p) => p.GetValue(e));
        }

        public IEnumerable<string> GetNames()
        {
            return _properties.Select(p => p.Name);
        }

        public IEnumerable<Type> GetTypes()
        {
            return _properties.Select(p => p.PropertyType);
        }

        public IEnumerable<object> GetValues()
        {
            // Values are produced lazily: each enumeration calls the getter again and sees the
            // current values.
            return _properties.Select(p => _valueGetter(_instance, p));
        }
    }
}
