namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// Tipos de notificaciones disponibles
    /// </summary>
    public enum BCNotificationType
    {
        /// <summary>
        /// Nueva observación
        /// </summary>
        NewObservation = 0,
        /// <summary>
        /// Nuevo idea
        /// </summary>
        NewIdea = 1,
        /// <summary>
        /// Respuesta oficial
        /// </summary>
        OficialResponse = 2,
        /// <summary>
        /// Resumen final
        /// </summary>
        Summary = 3,
        /// <summary>
        /// Lanzamiento de proyecto
        /// </summary>
        Project = 4,
        /// <summary>
        /// Cambio de prioridad de proyecto
        /// </summary>
        Priority = 5,
        /// <summary>
        /// Has sido añadido a uno de los grupos
        /// </summary>
        Participation = 6
    }
}
