/*
 * Sets up a minimal Xamarin.Forms environment without the usual Forms.Init. Init creates an
 * instance that installs its own DeviceInfo and IPlatformServices, sets Forms.Context through
 * reflection, and loads configuration if none is loaded yet. Each instance is kept in a static
 * list; the static Dispose disposes them all and empties the list. Disposing an instance clears
 * those globals and, through reflection, resets DependencyService's private initialised flag and
 * registrations, so a later Init starts from an empty state.
 */
using Android.Content;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Droid.Services
{
    public class MockForms : IDisposable
    {
        private bool hasBeenDisposed;

        /// <summary>
        /// Created on first access through Instances.
        /// </summary>
        private static List<MockForms> instances;
        private static List<MockForms> Instances
        {
            get
            {
                if (instances == null)
                {
                    instances = new List<MockForms>();
                }

                return instances;
            }
        }


        /// <summary>
        /// Static and named Dispose; the instance Dispose is an explicit IDisposable member, so it
        /// has to be reached through the cast below.
        /// </summary>
        public static void Dispose()
        {
            // Instances that were already disposed through their own handle are still in the list;
            // the hasBeenDisposed flag turns the second call into a no-op.
            foreach (MockForms mock in Instances)
            {
                ((IDisposable)mock).Dispose();
            }

            Instances.Clear();
        }

        /// <summary>
        /// Returned as IDisposable so a caller can scope it with using; disposing it does not
        /// remove it from Instances.
        /// </summary>
        public static System.IDisposable Init(Context context)
        {
            MockForms mockForms = new MockForms(context);
            Instances.Add(mockForms);
            return mockForms;
        }

        private MockForms(Android.Content.Context context)
        {
            Device.Info = new MockDeviceInfo();
            Device.PlatformServices = new MockPlatformServices();

            // Forms.Context is written through reflection as a public static property; it is reset
            // to null on dispose.
            typeof(Forms).GetProperty("Context", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).SetValue(null, context);

            InitializeEnvironment();

        }

        private void InitializeEnvironment() 
        {
            // Runs only when no configuration is loaded: the default is PRO, and PRE is used only
            // when the stored ENVIRONMENT key equals "PRE". Example: a stored "PRE" gives PRE; a
            // missing preferences service or any other value gives PRO.
            if (ConfigurationFacade.Configuration == null) 
            {
                EnvironmentEnum enviroment = EnvironmentEnum.PRO;
                if (PreferencesServiceFacade.Enviroment?.GetKey<string>(PreferencesKeys.ENVIRONMENT) == EnvironmentEnum.PRE.ToString())
                {
                    enviroment = EnvironmentEnum.PRE;
                }

                ConfigurationFacade.Init(enviroment);
            }
        }

        void IDisposable.Dispose()
        {
            // Makes repeated disposal harmless, as the static Dispose may reach an instance
            // already disposed by its caller.
            if (hasBeenDisposed) { return; }

            hasBeenDisposed = true;

            Device.Info = null;
            Device.PlatformServices = null;
            typeof(Forms).GetProperty("Context", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).SetValue(null, null);
            // Resets DependencyService's private s_initialized field and, below, empties its
            // DependencyImplementations dictionary, so registrations made during this setup do not
            // carry over.
            typeof(DependencyService).GetField("s_initialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);

            var dependencyImplementations = typeof(DependencyService).GetField("DependencyImplementations", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null) as IDictionary;
            dependencyImplementations.Clear();
        }

        class MockPlatformServices : IPlatformServices
        {

            /// <summary>
            /// All three delegates are optional, and Init's constructor call passes none, so each
            /// member below falls back to its default or throws.
            /// </summary>
            readonly Action<Action> _invokeOnMainThread;
            readonly Action<Uri> _openUriAction;
            readonly Func<Uri, System.Threading.CancellationToken, System.Threading.Tasks.Task<System.IO.Stream>> _getStreamAsync;

            public MockPlatformServices(Action<Action> invokeOnMainThread = null, Action<Uri> openUriAction = null, Func<Uri, System.Threading.CancellationToken, System.Threading.Tasks.Task<System.IO.Stream>> getStreamAsync = null)
            {
                _invokeOnMainThread = invokeOnMainThread;
                _openUriAction = openUriAction;
                _getStreamAsync = getStreamAsync;
            }

            public string GetMD5Hash(string input)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Fixed sizes whatever the element type: Default 10, Micro 4, Small 8, Medium 12,
            /// Large 16; any other enum value throws ArgumentOutOfRangeException.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Default:
                        return 10;
                    case NamedSize.Micro:
                        return 4;
                    case NamedSize.Small:
                        return 8;
                    case NamedSize.Medium:
                        return 12;
                    case NamedSize.Large:
                        return 16;
                    default:
                        throw new ArgumentOutOfRangeException("size");
                }
            }

            /// <summary>
            /// Without a delegate, opening a URI throws NotImplementedException.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
                if (_openUriAction != null)
                    _openUriAction(uri);
                else
                    throw new NotImplementedException();
            }

            public void QuitApplication()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Reports false on every thread, so callers never marshal work to a main thread.
            /// </summary>
            public bool IsInvokeRequired
            {
                get { return false; }
            }
          
            public string RuntimePlatform { get; set; }
            public OSAppTheme RequestedTheme { get => throw new NotImplementedException(); }

            /// <summary>
            /// With no delegate, the action runs at once and synchronously on the calling thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                if (_invokeOnMainThread == null)
                    action();
                else
                    _invokeOnMainThread(action);
            }

            public Ticker CreateTicker()
            {
                return new MockTicker();
            }

            /// <summary>
            /// The timer first fires after one interval and then once per interval, each time on a
            /// thread-pool thread. The callback runs there through BeginInvokeOnMainThread, and
            /// returning false disposes the timer. Example: a callback that returns true twice and
            /// then false runs three times. The lambda reads the captured timer only when it fires,
            /// after the assignment below.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                System.Threading.Timer timer = null;
                var timerCallback = new System.Threading.TimerCallback((o) =>
                {
                    BeginInvokeOnMainThread(() =>
                    {
                        if (!callback())
                            timer.Dispose();
                    });
                });
                timer = new System.Threading.Timer(timerCallback, null, interval, interval);
            }

            /// <summary>
            /// Without a delegate, this throws instead of returning a task.
            /// </summary>
            public System.Threading.Tasks.Task<System.IO.Stream> GetStreamAsync(Uri uri, System.Threading.CancellationToken cancellationToken)
            {
                if (_getStreamAsync == null)
                    throw new NotImplementedException();

                return _getStreamAsync(uri, cancellationToken);
            }

            /// <summary>
            /// Returns every assembly loaded in the current AppDomain.
            /// </summary>
            public System.Reflection.Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }


            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                throw new NotImplementedException();
            }


            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                throw new NotImplementedException();
            }

            public Color GetNamedColor(string name)
            {
                throw new NotImplementedException();
            }

            public string GetHash(string input)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// EnableTimer loops SendSignals(16) on the calling thread and does not return until
        /// _enabled is cleared by DisableTimer. Because the loop holds that thread, the clear must
        /// come from code run inside the signals or from another thread.
        /// </summary>
        class MockTicker : Ticker
        {
            private bool _enabled;

            protected override void EnableTimer()
            {
                _enabled = true;

                while (_enabled)
                    SendSignals(16);
            }

            protected override void DisableTimer()
            {
                _enabled = false;
            }
        }
        /// <summary>
        /// Only the three screen-size members are overridden, and each throws when read.
        /// </summary>
        class MockDeviceInfo : DeviceInfo
        {
            public override Xamarin.Forms.Size PixelScreenSize { get { throw new NotImplementedException(); } }
            public override Xamarin.Forms.Size ScaledScreenSize { get { throw new NotImplementedException(); } }
            public override double ScalingFactor { get { throw new NotImplementedException(); } }
        }
    }
}
