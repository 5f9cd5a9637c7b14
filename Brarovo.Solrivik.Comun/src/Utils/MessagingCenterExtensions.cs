/*
 * Runs MessagingCenter subscribe and unsubscribe calls under one shared lock, so callers on
 * different threads change subscriptions one at a time.
 */
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class MessagingCenterExtensions
    {
        /// <summary>
        /// One static lock for both methods, so a subscribe and an unsubscribe also exclude each
        /// other, whatever messaging center they target.
        /// </summary>
        private static readonly object objLock = new object();

        public static void SubscribeOnThreadSafe<TSender>(this IMessagingCenter messagingCenter,
                                                          object subscriber,
                                                          string message,
                                                          Action<TSender> callback,
                                                          TSender source = null) where TSender : class
        {
            // The lock is held only while registering, not when the callback runs later.
            lock (objLock)
            {
                messagingCenter.Subscribe(subscriber, message, callback, source);
            }
        }

        public static void UnsubscribeOnThreadSafe<TSender>(this IMessagingCenter messagingCenter,
                                                            object subscriber,
                                                            string message) where TSender : class
        {
            lock (objLock)
            {
                messagingCenter.Unsubscribe<TSender>(subscriber, message);
            }
        }
    }
}
