using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Object extensions.
    /// </summary>
    public static class ObjectExtensions
    {

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <returns>The property name.</returns>
        /// <param name="object">Object.</param>
        /// <param name="propertyExpr">Property expr.</param>
        /// <typeparam name="TObject">The 1st type parameter.</typeparam>
        /// <typeparam name="TProperty">The 2nd type parameter.</typeparam>
        public static string GetPropertyName<TObject, TProperty>(this object @object,
            Expression<Func<TObject, TProperty>> propertyExpr)
        {
            if (propertyExpr != null)
            {
                // A value-type property read as object arrives wrapped in a Convert, so the
                // operand is unwrapped. Any body that is not a member access, such as a method
                // call, throws InvalidCastException.
                var memberExpression = propertyExpr.Body is UnaryExpression
                    ? (MemberExpression)((UnaryExpression) propertyExpr.Body).Operand
                    : (MemberExpression)propertyExpr.Body;

                return memberExpression.Member.Name;
            }

            throw new ArgumentNullException("Expression is null");
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <returns>The property name.</returns>
        /// <param name="propertyExpr">Property expr.</param>
        /// <typeparam name="TObject">The 1st type parameter.</typeparam>
        /// <typeparam name="TProperty">The 2nd type parameter.</typeparam>

        public static string GetPropertyName<TObject, TProperty>(Expression<Func<TObject, TProperty>> propertyExpr)
        {
            if (propertyExpr != null)
            {
                // Same unwrapping as the overload above.
                var memberExpression = propertyExpr.Body is UnaryExpression
                    ? (MemberExpression)((UnaryExpression) propertyExpr.Body).Operand
                    : (MemberExpression)propertyExpr.Body;

                return memberExpression.Member.Name;
            }

            throw new ArgumentNullException("Expression is null");
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <returns>The property name.</returns>
        /// <param name="propertyExpr">Property expr.</param>
        /// <typeparam name="TProperty">The 1st type parameter.</typeparam>
        public static string GetPropertyName<TProperty>(this Expression<Func<TProperty>> propertyExpr)
        {
            if (propertyExpr != null)
            {
                // Same unwrapping as the overloads above.
                var memberExpression = propertyExpr.Body is UnaryExpression
                    ? (MemberExpression)((UnaryExpression) propertyExpr.Body).Operand
                    : (MemberExpression)propertyExpr.Body;

                return memberExpression.Member.Name;
            }

            throw new ArgumentNullException("Expression is null");
        }


        /// <summary>
        /// Converts the object to a dictionary.
        /// </summary>
        /// <param name="source">The object to convert to a dictionary.</param>
        /// <returns>A dictionary with the properties of the source object as keys and the property values as values.</returns>
        public static Dictionary<string, string> ToDictionary(this object source)
        {
            // Values are always strings. A null property value is stored as null.
            return source.ToDictionary<string>();
        }

        /// <summary>
        /// Converts the object to a dictionary.
        /// </summary>
        /// <param name="source">The object to convert to a dictionary.</param>
        /// <typeparam name="T">The type of the values in the dictionary.</typeparam>
        /// <returns>A dictionary with the properties of the source object as keys and the property values as values.</returns>
        public static Dictionary<string, string> ToDictionary<T>(this object source)
        {
            if (source == null)
                ThrowExceptionWhenSourceArgumentIsNull();

            // Returned as is, not copied, so changes to the result change the source. Other
            // dictionary types go through reflection.
            if (source is Dictionary<string, string>)
            {
                return source as Dictionary<string, string>;
            }

            var dictionary = new Dictionary<string, string>();

            // GetAll walks the type and each base type, reading the properties declared at every
            // level, non-public and static ones included. A property declared again in a derived
            // type (override or new) gives the same key twice, and the most derived one is kept. Indexers make
            // GetValue throw.
            foreach (var property in GetAll<PropertyInfo>(source?.GetType().GetTypeInfo(), ti => ti.DeclaredProperties))

                AddPropertyToDictionary<T>(property, source, dictionary);

            return dictionary;
        }

        /// <summary>
        /// Serializes the clone.
        /// </summary>
        /// <returns>The clone.</returns>
        /// <param name="object">Object.</param>
        /// <typeparam name="TObject">The 1st type parameter.</typeparam>
        public static TObject SerializeClone<TObject>(this TObject @object)
        {
            // Deep copy through JSON with default settings. Only what Json.NET serializes
            // survives, the result has the static type TObject rather than the runtime type, and a
            // reference loop throws.
            return JsonConvert.DeserializeObject<TObject>(JsonConvert.SerializeObject(@object));
        }

        /// <summary>
        /// Deep copy through JSON into TObject, for a receiver known only as object (a subclass
        /// cloning itself into its own type).
        /// </summary>
        public static TObject SerializeClone<TObject>(this object @object)
        {
            return JsonConvert.DeserializeObject<TObject>(JsonConvert.SerializeObject(@object));
        }

        public static object SerializeClone(this object @object, Type type)
        {
            // Deserializes to the given type, which need not be the source type.
            return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(@object), type);
        }

        public static object SerializeClone(this object @object)
        {
            // Keeps the runtime type. @object must not be null, since GetType is called on it.
            return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(@object), @object.GetType());
        }

        private static void AddPropertyToDictionary<T>(PropertyInfo property, object source,
            Dictionary<string, string> dictionary)
        {
            // ToString uses the current culture, so numbers and dates depend on device settings.
            var currentValue = property.GetValue(source)?.ToString();
            var currentKey = GetPropertyName(property);

            // An empty key means [JsonIgnore], and that property is left out.
            if (!string.IsNullOrEmpty(currentKey) && !dictionary.ContainsKey(currentKey))
            {
                dictionary.Add(currentKey, currentValue);
            }
        }

        private static string GetPropertyName(PropertyInfo property)
        {
            var key = string.Empty;

            // A [JsonProperty] name takes priority over [JsonIgnore] on the same property.
            if (TryGetAttribute(property, out JsonPropertyAttribute customAttribute))
            {
                key = customAttribute.PropertyName ?? char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1);
            }
            else
            {
                if (!TryGetAttribute(property, out JsonIgnoreAttribute ignoreAttribute))
                {
                    // Lowers only the first letter: "FirstName" becomes "firstName", "URL" becomes
                    // "uRL".
                    key = char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1);
                }
            }

            return key;
        }

        private static void ThrowExceptionWhenSourceArgumentIsNull()
        {
            throw new ArgumentNullException("source", "Unable to convert object to a dictionary. The source object is null.");
        }

        public static bool TryGetAttribute<T>(MemberInfo memberInfo, out T customAttribute) where T : Attribute
        {
            // inherit is false, so only attributes placed on this member are read. With several,
            // the first one is used.
            object[] attrs = memberInfo.GetCustomAttributes(typeof(T), false);
            var attrFirstOrDefault = attrs.FirstOrDefault();
            if (attrFirstOrDefault == null)
            {
                customAttribute = null;
                return false;
            }
            customAttribute = (T)attrFirstOrDefault;
            return true;
        }

        private static IEnumerable<T> GetAll<T>(TypeInfo typeInfo, Func<TypeInfo, IEnumerable<T>> accessor)
        {
            while (typeInfo != null)
            {
                foreach (var t in accessor(typeInfo))
                {
                    yield return t;
                }
                // Ends after System.Object, whose BaseType is null.
                typeInfo = typeInfo.BaseType?.GetTypeInfo();
            }
        }
    }
}
