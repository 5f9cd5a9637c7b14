namespace Brarovo.Solrivik.Comun.Utils.Attributes
{
    /// <summary>
    /// Texts the APIs use for enum values, read through the values' Description attributes.
    /// </summary>
    public static class ApiConstants
    {
        /// <summary>
        /// Status of a cookie preference group as the consent API writes it.
        /// </summary>
        public static class GroupStatus
        {
            public const string ACTIVE = "active";
            public const string INACTIVE = "inactive";
        }
    }
}
