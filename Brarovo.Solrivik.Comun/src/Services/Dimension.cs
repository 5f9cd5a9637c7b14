/*
 * Carries one analytics dimension as a key and value pair, with a nested set of fixed key strings
 * to use as keys.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public class Dimension
    {
        /// <summary>
        /// Fixed keys for the Key of a Dimension, numbered one to six.
        /// </summary>
        public class DimensionConstants
        {
            public const string DIMENSION1 = "&cd1";
            public const string DIMENSION2 = "&cd2";
            public const string DIMENSION3 = "&cd3";
            public const string DIMENSION4 = "&cd4";
            public const string DIMENSION5 = "&cd5";
            public const string DIMENSION6 = "&cd6";
        }

        public string Key { get; private set; }
        public string Value { get; private set; }

        /// <summary>
        /// Analytics Dimension Constructor
        /// </summary>
        /// <param name="key">DIMENSION KEY</param>
        /// <param name="value">DIMENSION VALUE</param>
        public Dimension(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
