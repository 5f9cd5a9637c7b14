namespace Brarovo.Solrivik.Comun.Utils
{
    public enum MenuPageType
    {
        /// <summary>
        /// Shows content on the current page instead of moving to another one.
        /// </summary>
        REDIRECT = 0, //Te desplaza a otra pagina
        CONTENT = 1
    }
}
