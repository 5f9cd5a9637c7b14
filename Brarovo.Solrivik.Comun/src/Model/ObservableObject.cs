using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Model
{
	/// <summary>
	/// Base for models. SetProperty raises PropertyChanging and PropertyChanged, and Clone copies
	/// the object by reflection.
	/// </summary>
	public abstract class ObservableObject : INotifyPropertyChanged, ICloneable<ObservableObject>, IEntity
    {
        string id;
        public virtual string Id
        {
            set
            {
                id = value;
            }
            // If no Id is set, the first read assigns a new GUID, so Id never returns null or
            // empty. Setting null or empty makes the next read generate a fresh one.
            get
            {
                if (string.IsNullOrEmpty(id))
                    id = Guid.NewGuid().ToString();
                return id;
            }
        }

        #region Set and Raise property with ObservableObject notification
        /// <summary>
        /// relaiza el cambio de notificacion del property y llamada al onchange.  PropertyName obtenido mediante 
        /// el attributo [CallerMemberName] de .Net 4.5
        /// </summary>
        /// <param name="backingStore">Backing store.</param>
        /// <param name="value">Value.</param>
        /// <param name="propertyName">Property name.</param>
        /// <typeparam name="U">The 1st type parameter.</typeparam>
        protected bool SetProperty<U>(
			ref U backingStore, U value,
			[CallerMemberName]string propertyName = null)
		{
			return SetProperty<U>(ref backingStore, value, propertyName, null, null);
		}

        /// <summary>
        /// relaiza el cambio de notificacion del property y llamada al onchange con notificacion fuerte.  PropertyName obtenido mediante 
        /// el attributo [CallerMemberName] de .Net 4.5
        /// </summary>
        /// <param name="backingStore">Backing store.</param>
        /// <param name="value">Value.</param>
        /// <param name="property">Property expression</param>
        /// <param name="onChanged">On changed.</param>
        /// <param name="onChanging">On changing.</param>
        /// <typeparam name="U">The 1st type parameter.</typeparam>
        /// <typeparam name="TProperty">The 2nd type parameter.</typeparam>
        protected bool SetProperty<U, TProperty>(
			ref U backingStore, U value, Expression<Func<TProperty>> property,
			Action onChanged = null, Action<U> onChanging = null)
		{
			return SetProperty<U>(ref backingStore, value, property.GetPropertyName(), onChanged, onChanging);
		}

        /// <summary>
        /// relaiza el cambio de notificacion del property y llamada al onchange con nombre de propiedad
        /// </summary>
        /// <param name="backingStore">Backing store.</param>
        /// <param name="value">Value.</param>
        /// <param name="propertyName">Property name.</param>
        /// <param name="onChanged">On changed.</param>
        /// <param name="onChanging">On changing.</param>
        /// <typeparam name="U">The 1st type parameter.</typeparam>
        private bool SetProperty<U>(
			ref U backingStore, U value, string propertyName,
			Action onChanged = null, Action<U> onChanging = null)
		{
			// An equal value returns false and raises no events, so assigning the current value
			// never notifies listeners.
			if (EqualityComparer<U>.Default.Equals(backingStore, value))
				return false;

			// The order is onChanging with the new value, then PropertyChanging, then the
			// assignment, then onChanged, then PropertyChanged. onChanged therefore sees the
			// stored value before listeners are told.
			if (onChanging != null)
				onChanging(value);
			
			OnPropertyChanging(propertyName);
			backingStore = value;

			if (onChanged != null)
				onChanged();

			OnPropertyChanged(propertyName);
			return true;
		}

        /// <summary>
        /// llama al OnPropertyChanged
        /// </summary>
        /// <param name="name">Name.</param>
        protected void RaisePropertyChanged(string name)
        {
            OnPropertyChanged(name);
        }

        /// <summary>
        /// llamad a OnPropertyChanged para una propiedad del objeto con notificacion fuerte
        /// </summary>
        /// <param name="property">Property.</param>
        /// <typeparam name="TProperty">The 1st type parameter.</typeparam>
        protected void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            OnPropertyChanged(property.GetPropertyName());
        }
        #endregion

        #region Property change event
        /// <summary>
        /// Occurs when property is changing.
        /// </summary>
        public event Xamarin.Forms.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the property is changing event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        public void OnPropertyChanging(string propertyName)
        {
            if (PropertyChanging == null)
                return;

            PropertyChanging(this, new Xamarin.Forms.PropertyChangingEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }
        #endregion

        #region Clone
        /// <summary>
        /// The runtime type needs a parameterless constructor for Activator.CreateInstance. Only
        /// writable properties are copied: value types and strings by value, and ObservableObject
        /// subclasses by a recursive Clone unless marked NotCloned. IsSubclassOf excludes a
        /// property typed exactly as ObservableObject, and other reference types keep whatever the
        /// constructor set.
        /// </summary>
        public virtual ObservableObject Clone()
        {
            Type type = GetType();
            ObservableObject clone = (ObservableObject)Activator.CreateInstance(type);
            var simpleProperties = type.GetRuntimeProperties().Where(
                t => (t.PropertyType.GetTypeInfo().IsValueType || t.PropertyType == typeof(String)) && t.CanWrite).ToList();
            var complexProperties = type.GetRuntimeProperties().Where(
                t => t.PropertyType.GetTypeInfo().IsSubclassOf(typeof(ObservableObject))
                && t.CanWrite
                && t.GetCustomAttribute<NotCloned>() == null).ToList();
            foreach (PropertyInfo p in simpleProperties)
            {
                object value = p.GetValue(this, null);
                p.SetValue(clone, value, null);
            }
            foreach (PropertyInfo p in complexProperties)
            {
                // A child the new instance's constructor already created is kept. Only a null slot
                // is filled from the source.
                if (p.GetValue(clone, null) == null)
                {
                    ObservableObject sourceChild = (ObservableObject)p.GetValue(this, null);
                    // A null child in the source stays null in the copy.
                    if (sourceChild != null)
                        p.SetValue(clone, sourceChild.Clone(), null);
                }
            }
            return clone;
        }

        /// <summary>
        /// Non-generic callers get the same copy as the typed Clone.
        /// </summary>
        object Utils.ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
	}
}
