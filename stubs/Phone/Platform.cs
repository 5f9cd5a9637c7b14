// Stand-in for the Android phone: the Xamarin.Forms platform (what Forms.Init sets up on Android, as the Android
// head's Services/MockForms.cs does): device info, platform services on the phone's main thread, system resources,
// the store of Application.Properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Solrivik.Phone
{
    static class Platform
    {
        // A 1080 x 2340 phone at density 3.
        public static readonly Size ScreenSize = new Size(360, 780);

        public static void Init(Phone phone)
        {
            Device.Info = new PhoneDeviceInfo();
            Device.PlatformServices = new PhonePlatformServices(phone);
            // A new phone's animations start on a new clock (the last phone's may have stopped with some running).
            Ticker.SetDefault(new PhoneTicker());
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            DependencyService.Register<IDeserializer, PhoneDeserializer>();
        }

        sealed class PhoneDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(ScreenSize.Width * ScalingFactor, ScreenSize.Height * ScalingFactor);

            public override Size ScaledScreenSize => ScreenSize;

            public override double ScalingFactor => 3;
        }

        sealed class PhoneSystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class PhonePlatformServices : IPlatformServices
        {
            static readonly HttpClient Http = new HttpClient();
            readonly Phone phone;

            public PhonePlatformServices(Phone phone)
            {
                this.phone = phone;
            }

            public bool IsInvokeRequired => !phone.Loop.IsMainThread;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => phone.Loop.Post(action);

            public void StartTimer(TimeSpan interval, Func<bool> callback) => phone.Loop.StartTimer(interval, callback);

            public Ticker CreateTicker() => new PhoneTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
                return Convert.ToHexString(bytes).ToLowerInvariant();
            }

            // Android's default sizes for named fonts.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await Http.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync(cancellationToken);
            }

            // The app's private storage (Forms keeps its image cache there): <phone data>/isolated.
            public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneIsolatedStorage();

            // The browser or app that Android would open: recorded, and shown by the next `show`.
            public void OpenUriAction(Uri uri) => phone.Notice("opened: " + uri);

            public void QuitApplication() => phone.Notice("the app quit");

            // No renderers measure here: text takes 8 x 20 per character line, other views 40 x 40.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
                var size = text != null ? new Size(Math.Min(text.Length * 8, double.IsInfinity(widthConstraint) ? 10000 : widthConstraint), 20) : new Size(40, 40);
                return new SizeRequest(size);
            }
        }

        // Application.Properties, kept as Android's Forms platform keeps them: a binary XML dictionary in the app's private
        // storage (PropertyStore.forms, here <phone data>/isolated).
        sealed class PhoneDeserializer : IDeserializer
        {
            static string File => Path.Combine(Phone.DataFolderNow, "isolated", "PropertyStore.forms");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!System.IO.File.Exists(File))
                {
                    return Task.FromResult<IDictionary<string, object>>(null);
                }
                using (var stream = System.IO.File.OpenRead(File))
                using (var reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
                {
                    var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
                    return Task.FromResult((IDictionary<string, object>)serializer.ReadObject(reader));
                }
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(File));
                using (var stream = System.IO.File.Create(File))
                using (var writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
                {
                    new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(writer, properties);
                }
                return Task.CompletedTask;
            }
        }

        sealed class PhoneIsolatedStorage : IIsolatedStorageFile
        {
            static string Full(string path)
            {
                var root = Path.Combine(Phone.DataFolderNow, "isolated");
                Directory.CreateDirectory(root);
                return Path.Combine(root, path ?? "");
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        // There is no screen to animate on: every animation jumps to its end at once; one started while others end (an
        // animation that repeats from its finished callback) ends on the next turn of the main loop, as a frame later.
        sealed class PhoneTicker : Ticker
        {
            bool enabled;

            public override bool SystemEnabled => true;

            protected override void EnableTimer()
            {
                enabled = true;
                SendFinish();
                if (enabled)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (enabled)
                        {
                            EnableTimer();
                        }
                    });
                }
            }

            protected override void DisableTimer()
            {
                enabled = false;
            }
        }
    }
}
