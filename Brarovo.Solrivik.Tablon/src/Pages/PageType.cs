namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Enum <c>PageType</c>. Decalra los tipos de la página
    /// que será cargada según el mensaje.
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// Kind of message page loaded; chosen according to the message.
        /// </summary>
        Contact,
        Shared,
        Report
    }
}
