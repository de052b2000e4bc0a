/*
 * Raises change notifications for view-model properties. PropertyDependsOnAttribute marks a
 * property as derived from another property, named by string. When NotifyPropertyChangedAttribute
 * is applied to a property of a ViewModelBase subclass, it finds at runtime initialization every
 * public property of the declaring type that depends on it. After each set, it notifies the
 * property itself and then each of its dependents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PostSharp.Aspects;
using Lannera.VSPlugin.Core.Source.ViewModels;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class PropertyDependsOnAttribute : Attribute
    {
        public string PropertyName { get; set; }

        public PropertyDependsOnAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }
    }

    [Serializable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class NotifyPropertyChangedAttribute : LocationInterceptionAspect
    {
        private List<string> _dependentProperties;

        /// <summary>
        /// Overrides the notified name; when null, the intercepted property's own name is used.
        /// </summary>
        public string PropertyName { get; set; }

        public override void RuntimeInitialize(PostSharp.Reflection.LocationInfo locationInfo)
        {
            base.RuntimeInitialize(locationInfo);

            if (!typeof(ViewModelBase).IsAssignableFrom(locationInfo.DeclaringType))
            {
                throw new InvalidOperationException("Attribute can be applied only on members of classes inherited from ViewModelBase");
            }

            // For example, if FullName carries [PropertyDependsOn("FirstName")], the aspect on
            // FirstName gets ["FullName"], so setting FirstName notifies FirstName and then
            // FullName. Only direct dependents are found, because dependents are notified directly
            // rather than through their setters.
            _dependentProperties =
                locationInfo.DeclaringType
                    .GetProperties()
                    .Where(p => p.GetCustomAttributes(typeof(PropertyDependsOnAttribute), true)
                                    .OfType<PropertyDependsOnAttribute>()
                                    .Any(a => a.PropertyName == locationInfo.Name))
                    .Select(p => p.Name)
                    .ToList();
        }

        public override void OnSetValue(LocationInterceptionArgs args)
        {
            // The value is stored before any notification, so handlers read the new value;
            // notifications are raised on every set, even when the value is unchanged.
            base.OnSetValue(args);
            var viewModel = args.Instance as ViewModelBase;

            if (viewModel == null)
            {
                return;
            }

            viewModel.OnPropertyChanged(PropertyName ?? args.LocationName);
            _dependentProperties.ForEach(p => viewModel.OnPropertyChanged(p));
        }
    }
}
