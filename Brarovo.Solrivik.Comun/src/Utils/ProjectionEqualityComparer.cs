using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Filtro de objetos
    /// </summary>
    public static class ProjectionEqualityComparer
    {
        /// <summary>
        /// Create a projection equality comparer
        /// </summary>
        /// <typeparam name="TSource">The comparision source</typeparam>
        /// <typeparam name="TKey">The key to compare</typeparam>
        /// <param name="projection">Method to project the TKey</param>
        /// <returns>The defined ProjectionEqualityComparer</returns>
        public static ProjectionEqualityComparer<TSource, TKey> Create<TSource, TKey>(Func<TSource, TKey> projection)
        {
            // Type arguments are inferred from the lambda, so callers can omit them.
            return new ProjectionEqualityComparer<TSource, TKey>(projection);
        }

        /// <summary>
        /// Create a projection equality comparer
        /// </summary>
        /// <typeparam name="TSource">The comparision source</typeparam>
        /// <typeparam name="TKey">The key to compare</typeparam>
        /// <param name="ignored">Type to avoid problems with IEnumerable comparable IEnumerables</param>
        /// <param name="projection">Method to project the TKey</param>
        /// <returns>The defined ProjectionEqualityComparer</returns>
        public static ProjectionEqualityComparer<TSource, TKey> Create<TSource, TKey>(
        TSource ignored,
        Func<TSource, TKey> projection)
        {
            // The ignored value exists only so TSource can be inferred, e.g. for anonymous types.
            return new ProjectionEqualityComparer<TSource, TKey>(projection);
        }
    }
    
    /// <summary>
    /// Filtro de objetos
    /// </summary>
    public static class ProjectionEqualityComparer<TSource>
    {
        /// <summary>
        /// Create a projection equality comparer
        /// </summary>
        /// <typeparam name="TKey">The key to compare</typeparam>
        /// <param name="projection">Method to project the TKey</param>
        /// <returns>The defined ProjectionEqualityComparer</returns>
        public static ProjectionEqualityComparer<TSource, TKey> Create<TKey>(Func<TSource, TKey> projection)
        {
            // Fixes TSource once so only TKey needs inferring from the lambda.
            return new ProjectionEqualityComparer<TSource, TKey>(projection);
        }
    }

    /// <summary>
    /// Filtro de objetos
    /// </summary>
    public class ProjectionEqualityComparer<TSource, TKey> : IEqualityComparer<TSource>
    {
        private readonly Func<TSource, TKey> projection;
        private readonly IEqualityComparer<TKey> comparer;

        /// <summary>
        /// ProjectionEqualityComparer constructor
        /// </summary>
        /// <param name="projection">Method to project the TKey</param>
        public ProjectionEqualityComparer(Func<TSource, TKey> projection)
            : this(projection, null)
        {
        }

        /// <summary>
        /// ProjectionEqualityComparer comparer
        /// </summary>
        /// <param name="projection">Method to project the TKey</param>
        /// <param name="comparer">TKey comparer</param>
        public ProjectionEqualityComparer(Func<TSource, TKey> projection, IEqualityComparer<TKey> comparer)
        {
            if (projection == null)
                throw new ArgumentNullException("projection");

            // A null comparer falls back to the default equality of TKey.
            this.comparer = comparer ?? EqualityComparer<TKey>.Default;
            this.projection = projection;
        }

        /// <summary>
        /// Compare TSource values
        /// </summary>
        /// <param name="x">TSource</param>
        /// <param name="y">TSource</param>
        /// <returns></returns>
        public bool Equals(TSource x, TSource y)
        {
            // Two defaults are equal and a default never equals a non-default, so the projection
            // never sees null.
            if (object.Equals(x, default(TSource)) && object.Equals(y, default(TSource)))
                return true;

            if (object.Equals(x, default(TSource)) || object.Equals(y, default(TSource)))
                return false;

            return comparer.Equals(projection(x), projection(y));
        }

        /// <summary>
        /// Compare TSource hashcode
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(TSource obj)
        {
            // Hashing a default value throws, so sets and dictionaries using this comparer cannot
            // hold null.
            if (object.Equals(obj, default(TSource)))
                throw new ArgumentNullException("obj");
            return comparer.GetHashCode(projection(obj));
        }
    }
}
