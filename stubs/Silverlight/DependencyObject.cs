// Stand-in for Silverlight 4's dependency property system (System.Windows), written from this
// project's callers: values kept per object and change callbacks. It is not the Silverlight runtime.
using System;
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// An object whose dependency property values are kept per instance.
    /// </summary>
    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (values.TryGetValue(dp, out value))
            {
                return value;
            }
            return dp.DefaultValue;
        }

        /// <summary>
        /// Stores the value and runs the property's change callback when the value differs.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = GetValue(dp);
            values[dp] = value;
            if (!Equals(oldValue, value) && dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null)
            {
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, oldValue, value));
            }
        }
    }

    /// <summary>
    /// A registered property: its type and metadata.
    /// </summary>
    public class DependencyProperty
    {
        private Type propertyType;
        private PropertyMetadata metadata;
        private object defaultValue;

        private DependencyProperty(Type propertyType, PropertyMetadata metadata)
        {
            this.propertyType = propertyType;
            this.metadata = metadata;
            // A value type never set reads as default(T).
            if (propertyType.IsValueType)
            {
                defaultValue = Activator.CreateInstance(propertyType);
            }
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(propertyType, typeMetadata);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(propertyType, defaultMetadata);
        }

        internal Type PropertyType
        {
            get { return propertyType; }
        }

        internal PropertyMetadata Metadata
        {
            get { return metadata; }
        }

        internal object DefaultValue
        {
            get { return defaultValue; }
        }
    }

    /// <summary>
    /// Called when a dependency property's value changes.
    /// </summary>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    /// <summary>
    /// The change callback of a dependency property.
    /// </summary>
    public class PropertyMetadata
    {
        private PropertyChangedCallback propertyChangedCallback;

        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            this.propertyChangedCallback = propertyChangedCallback;
        }

        internal PropertyChangedCallback PropertyChangedCallback
        {
            get { return propertyChangedCallback; }
        }
    }

    /// <summary>
    /// What a change callback is told: the property and its old and new values.
    /// </summary>
    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        private DependencyProperty property;
        private object oldValue;
        private object newValue;

        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public DependencyProperty Property
        {
            get { return property; }
        }

        public object OldValue
        {
            get { return oldValue; }
        }

        public object NewValue
        {
            get { return newValue; }
        }
    }
}
