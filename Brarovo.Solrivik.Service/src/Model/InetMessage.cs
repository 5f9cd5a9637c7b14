using System;

using Brarovo.Solrivik.Comun.Utils;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    /// <summary>
    /// INET notification. 
    /// </summary>
    public class InetNotification
    {
        /// <summary>
        /// Type of the data payload.
        /// </summary>
        [JsonProperty("datatype")]
        public string Datatype { get; set; }
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("priority")]
        public string Priority { get; set; }
        [JsonProperty("alert")]
        public string Alert { get; set; }
        /// <summary>
        /// The converter turns the "content" value into an InetNotificationContent instead of
        /// keeping it as a raw string.
        /// </summary>
        [JsonProperty("content")]
        [JsonConverter(typeof(StringToTypeConverter))]
        public InetNotificationContent Content { get; set; }
        /// <summary>
        /// Count shown on the app icon; 0 when absent.
        /// </summary>
        [JsonProperty("badge")]
        public int Badge { get; set; }
        [JsonProperty("isContentAvailable")]
        public bool IsContentAvailable { get; set; }
        [JsonProperty("isTransient")]
        public bool IsTransient { get; set; }
        /// <summary>
        /// Set when the push is sent as a dry run.
        /// </summary>
        [JsonProperty("isDryRun")]
        public bool IsDryRun { get; set; }
        /// <summary>
        /// The dates are kept as raw strings; parsing and time zones are up to the caller.
        /// </summary>
        [JsonProperty("deliveryDate")]
        public string DeliveryDate { get; set; }
        [JsonProperty("receivedDate")]
        public string ReceivedDate { get; set; }
        [JsonProperty("readDate")]
        public string ReadDate { get; set; }
        [JsonProperty("expiryDate")]
        public string ExpiryDate { get; set; }
        /// <summary>
        /// URL prepared by backoffice in the link field.
        /// </summary>
        [JsonProperty("link")]
        public string Link { get; set; }
    }

    /// <summary>
    /// INET notification alert. 
    /// </summary>
    public class InetNotificationAlert
    {
        /// <summary>
        /// Alert payload with a body text.
        /// </summary>
        [JsonProperty("datatype")]
        public string Datatype { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }
    }

    /// <summary>
    /// INET notification content. 
    /// </summary>
    public class InetNotificationContent
    {
        /// <summary>
        /// Platform
        /// </summary>
        [JsonProperty("app")]
        public string App { get; set; }
        /// <summary>
        /// Content Type: TEA, QUEDAT, FB, REAC, CAL, ACT, CCO, SUG, TODO, CONT, NPROF, TCHAT, ORG
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }
        /// <summary>
        /// Action: ACT, TAB, CAL
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
        /// <summary>
        /// user environment
        /// </summary>
        [JsonProperty("env")]
        public string Env { get; set; }
        /// <summary>
        /// External link?
        /// </summary>
        [JsonProperty("external")]
        public bool External { get; set; }
        /// <summary>
        ///	image orientation
        /// </summary>
        [JsonProperty("orientationmode")]
        public string OrientationMode { get; set; }
        /// <summary>
        ///	Is Local Notification Generation?
        /// </summary>
        [JsonProperty("isLocalNotification")]
        public bool IsLocalNotification { get; set; }
        /// <summary>
        /// siteid
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }
        /// <summary>
        /// structureId
        /// </summary>
        [JsonProperty("structureId")]
        public string StructureId { get; set; }
        /// <summary>
        /// CTP structureId
        /// </summary>
        [JsonProperty("contentPillStructureId")]
        public string ContentPillStructureId { get; set; }
        /// <summary>
        /// contentId
        /// </summary>
        [JsonProperty("contentId")]
        public string ContentId { get; set; }
        /// <summary>
        /// Action entity
        /// </summary>
        [JsonProperty("action")]
        public string Action { get; set; }
        /// <summary>
        /// Type of the entity that the action refers to.
        /// </summary>
        [JsonProperty("actionEntityType")]
        public string ActionEntityType { get; set; }
        /// <summary>
        /// entity struc or dim
        /// </summary>
        [JsonProperty("targetEntityId")]
        public string TargetEntityId { get; set; }
        /// <summary>
        /// image path
        /// </summary>
        [JsonProperty("image")]
        public string Image { get; set; }
        /// <summary>
        /// Avatar image
        /// </summary>
        [JsonProperty("authorPhoto")]
        public string AuthorPhoto { get; set; }
        /// <summary>
        /// Token JWT
        /// </summary>
        [JsonProperty("jwt")]
        public string Jwt { get; set; }
        /// <summary>
        ///	Response URL
        /// </summary>
        [JsonProperty("responseUrl")]
        public string ResponseURL { get; set; }
        /// <summary>
        ///	Message ID: EnviarPregunta
        /// </summary>
        [JsonProperty("messageId")]
        public string MessageId { get; set; }
        /// <summary>
        ///	Respuesta negativa
        /// </summary>
        [JsonProperty("denyResponse")]
        public string DenyResponse { get; set; }
        /// <summary>
        ///	Respuesta afirmativa
        /// </summary>
        [JsonProperty("acceptResponse")]
        public string AcceptResponse { get; set; }
        /// <summary>
        /// Categoria a filtrar
        /// </summary>
        [JsonProperty("categorySectionId")]
        public string CategorySectionId { get; set; }
        /// <summary>
        /// PageId Native Top ID URL
        /// </summary>
        [JsonProperty("pageIdTop")]
        public string PageIdTop { get; set; }
        /// <summary>
        /// PageId Native Bottom ID URL
        /// </summary>
        [JsonProperty("pageIdBottom")]
        public string PageIdBottom { get; set; }
        /// <summary>
        /// Imagen prioritaria en el header
        /// </summary>
        [JsonProperty("imageHeader")]
        public string ImageHeader { get; set; }
        /// <summary>
        /// Imagen prioritaria en la notificación
        /// </summary>
        [JsonProperty("iconPush")]
        public string IconPush { get; set; }
        /// <summary>
        /// Route value kept apart from Route; its use is not shown in this file.
        /// </summary>
        [JsonProperty("routeGA")]
        public string RouteGA { get; set; }

        /// <summary>
        /// Mostrar botón de cierre
        /// </summary>
        [JsonProperty("showBack")]
        public string ShowBack { get; set; }

        /// <summary>
        /// Título de la notificación
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }
    }
    /// <summary>
    /// Apps Push Menu item.
    /// </summary>
    public class PushAppItem
    {
        /// <summary>
        /// Menu item that opens a route, optionally an external link or a web view.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Numeric menu id, unlike the string Id.
        /// </summary>
        [JsonProperty("menuId")]
        public long MenuId { get; set; }
        [JsonProperty("icon")]
        public string Icon { get; set; }
        [JsonProperty("route")]
        public string Route { get; set; }
        /// <summary>
        /// True when the item needs an authenticated user.
        /// </summary>
        [JsonProperty("auth")]
        public bool Auth { get; set; }
        /// <summary>
        /// A boolean flag, unlike the string orientation mode in notification content.
        /// </summary>
        [JsonProperty("orientation")]
        public bool Orientation { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("external")]
        public bool External { get; set; }
        [JsonProperty("webview")]
        public bool Webview { get; set; }
    }
}
