using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solrivik.Tests
{
    // The app started on the phone stand-in against the in-process server: the app's own start registers its
    // services and loads the configuration of its environment. Enough for the rules of Comun and INET.Service that
    // need no page; kept while no other phone has started since.
    public static class Forms
    {
        static PhoneSession session;

        public static void Init()
        {
            if (session != null && Solrivik.Phone.Phone.Current == session.Phone)
            {
                return;
            }
            session = PhoneSession.Start();
        }
    }
}
