/*
 * Four constant strings named after request parameters: structureId, categoryId, tagId and terms.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public static class RequestGecoConstants
    {
        public const string STRUCTURE_ID_REQUEST = "structureId";
        public const string CATEGORY_ID_REQUEST = "categoryId";
        public const string TAG_ID_REQUEST = "tagId";
        public const string TERMS_REQUEST = "terms";
    }
}
