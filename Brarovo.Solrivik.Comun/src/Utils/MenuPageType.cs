namespace Brarovo.Solrivik.Comun.Utils
{
    public enum MenuPageType
    {
        /// <summary>
        /// Shows content on the current page instead of moving to another one.
        /// </summary>
        REDIRECT = 0, //Te desplaza a otra pagina
        CONTENT = 1,
        /// <summary>
        /// A native page of the app: the entry's path is its route.
        /// </summary>
        NativeXamarin = 2,
        /// <summary>
        /// A content page of the site, opened as "/inetpage/{id}/{site}" when it has no children.
        /// </summary>
        Page = 3
    }
}
