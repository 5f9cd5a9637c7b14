using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Solrivik.Server;
using Xunit;

namespace Solrivik.Tests
{
    // A phone running the app (Phone's Program.AppFactory, `new App()`) against the server started in-process on a
    // free loopback port, on a fresh data folder, driven by typed commands as a user would.
    public sealed class PhoneSession : IDisposable
    {
        readonly string folder;

        PhoneSession(RunningServer server, string startUrl, Action<Solrivik.Phone.Phone> setUp)
        {
            Server = server;
            folder = Path.Combine(Path.GetTempPath(), "solrivik-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            FreshProcess();
            Phone = new Solrivik.Phone.Phone { ServerUrl = server.BaseUrl, DataFolder = folder, Locale = "en-US" };
            // A phone on which the cookie banner was answered before; a test that wants it asked clears this in setUp.
            Environment.SetEnvironmentVariable("SOLRIVIK_PHONE_DATA", folder);
            Xamarin.Essentials.Preferences.Set(Solrivik.Phone.Droid.SolviTroService.PREFERENCE_CONSENT_FROM_BANNER, "1");
            setUp?.Invoke(Phone);
            Phone.Start(Solrivik.Phone.Program.AppFactory, startUrl);
            Phone.Execute("wait");
        }

        public RunningServer Server { get; }

        public Solrivik.Phone.Phone Phone { get; }

        // seed changes the server's store before the app starts; setUp the phone (its version, language...).
        public static PhoneSession Start(string startUrl = null, Action<Store> seed = null, Action<Solrivik.Phone.Phone> setUp = null)
        {
            var server = ServerHost.StartAsync().GetAwaiter().GetResult();
            if (seed != null)
            {
                server.Store.Locked(store =>
                {
                    seed(store);
                    return 0;
                });
            }
            return new PhoneSession(server, startUrl, setUp);
        }

        // Runs f on the phone's main thread (where the app's code runs) and waits for its task.
        public T OnPhone<T>(Func<System.Threading.Tasks.Task<T>> f)
        {
            var task = Phone.Loop.Invoke(f);
            if (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("The app's task did not finish.");
            }
            return task.GetAwaiter().GetResult();
        }

        // Runs one command and returns what the phone answered.
        public string Do(string command) => Phone.Execute(command);

        // `show` until the screen holds text (the app may still be loading); the last screen otherwise.
        public string ShowWhen(string text) => ShowWhenAny(text);

        public string ShowWhenAny(params string[] texts)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            string screen;
            do
            {
                screen = Do("show");
                if (texts.Any(screen.Contains))
                {
                    return screen;
                }
                Thread.Sleep(100);
            }
            while (DateTime.UtcNow < end);
            return screen;
        }

        // On the login: user, password, the legal conditions ticked, then the login button.
        public void SignIn(string user, string password)
        {
            var screen = ShowWhen("page LoginPage");
            Do($"type Username {user}");
            Do($"type Password {password}");
            if (screen.Contains("checkbox Checkbox: off"))
            {
                Do("tap Checkbox");
            }
            Do("tap LoginButton");
        }

        // After signing in: the home (past the onboarding a first sign-in shows).
        public string ShowHome() => ShowAfterSignIn("HomePage");

        // After signing in: the page the app opens (past the onboarding a first sign-in shows over it).
        public string ShowAfterSignIn(string page)
        {
            var screen = ShowWhenAny("page " + page, "page OnBoardingPage");
            if (screen.Contains("page OnBoardingPage"))
            {
                Do("tap CloseButton");
                screen = ShowWhen("page " + page);
            }
            Assert.Contains("page " + page, screen);
            return screen;
        }

        // The slide-up menu opened: the screen with its items.
        public string OpenMenu()
        {
            Do("tap MenuButton");
            return Do("show");
        }

        public void OpenMenuItem(string name)
        {
            var screen = OpenMenu();
            Assert.Contains(name, screen);
            Do("tap " + name);
        }

        public void Dispose()
        {
            Phone.Dispose();
            Server.Dispose();
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        // A new app process starts with empty static caches; in this test process the phones follow one another, so
        // what the app keeps in memory (the credentials of CredentialsService, the services held by Facades, the push
        // client made for the first server) is dropped as a process end would drop it.
        static void FreshProcess()
        {
            Facades.Rebind();
            var fields = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(GarroRia.Plugin.PushNotification.PushManager).GetField("instance", fields).SetValue(null, null);
            // A new process has no messaging-center subscribers: the last session's pages and view models stay behind otherwise.
            typeof(Xamarin.Forms.MessagingCenter).GetMethod("ClearSubscribers", fields).Invoke(null, null);
            var cache = (Dictionary<string, string>)typeof(CredentialsService).GetField("values", fields).GetValue(null);
            lock (typeof(CredentialsService).GetField("locker", fields).GetValue(null))
            {
                cache.Clear();
            }
        }
    }
}
