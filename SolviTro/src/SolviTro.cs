namespace SolviTro
{
    using System;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Serializable only marks the type; the Exception and Json.NET fields must themselves
    /// serialize for a binary round trip to work.
    /// </summary>
    [Serializable]
    public class initOTSDKDataCallbackPayload 
    {
        public JObject serverData;
        public JArray groupsDataForUIBinding;
        public JObject vendorList;
        public bool shouldShowBanner;
        public bool hasException;
        /// <summary>
        /// Meaningful only when hasException is true; the data fields may then be unset.
        /// </summary>
        public Exception exception;
    }

    [Serializable]
    public class VendorListCallbackPayload 
    {
        public JObject vendorList;
        public bool hasIAB2Purposes;
        public bool hasException;
        public Exception exception;
    }

    [Serializable]
    public class UploadToCMPCallbackPayload 
    {
        /// <summary>
        /// Holds the server's reply to the uploaded consent records, and is read only when
        /// hasException is false.
        /// </summary>
        public JObject serverResponse;
        public bool hasException;
        public Exception exception;
    }

    [Serializable]
    public class SolviTroEvent 
    {
        /// <summary>
        /// Names mirror the UI surface and action, so a handler can tell a banner rejection from a
        /// preference-center rejection.
        /// </summary>
        public enum EventNamesEnum
        {
            banner_reject_onClick,
            banner_accept_onClick,
            banner_closeButton_onClick,
            vendor_rejectAll_onClick,
            vendor_acceptAll_onClick,
            vendor_saveChanges_onClick,
            prefCenter_rejectAll_onClick,
            prefCenter_acceptAll_onClick,
            prefCenter_saveChanges_onClick,
            consentProfile_newValuesAvailable,
            cmp_uploadReceiptAvail,
            cmp_unrecoverableError,
            cmp_vendorListDataAvail,
            cmp_gotErrorButWillRetry,
            /// <summary>
            /// Members are referenced by name, so renaming one changes its string form; inserting
            /// or reordering shifts the underlying integer values of those that follow.
            /// </summary>
            cmp_TCFV2StringAvail
        }
    }

    /// <summary>
    ///Defines event arguments passed with the event handlers
    /// </summary>
    [Serializable]
    public class SolviTroEventArgs : EventArgs
    {
        /// <summary>
        ///The name of the event
        /// </summary>
        public SolviTro.SolviTroEvent.EventNamesEnum eventName;
        /// <summary>
        ///Extra info about the event
        /// </summary>
        public JObject eventPropertybag;
        /// <summary>
        ///Whether there's an exception for the event
        /// </summary>
        public bool hasException;
        /// <summary>
        ///The exception object for the event
        /// </summary>
        public Exception exception;
    }

}
