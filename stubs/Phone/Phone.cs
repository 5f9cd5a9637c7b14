// Stand-in for the Android phone: the phone a test or a console user holds. Start runs the app on the phone's main
// thread; Execute takes one typed command (show, tap, type, pick, open, swipe, back, locate, push, wait, quit) and returns
// what it did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Solrivik.Phone
{
    public sealed partial class Phone : IDisposable
    {
        readonly List<object> dialogs = new List<object>();
        readonly List<string> notices = new List<string>();
        readonly List<Exception> crashes = new List<Exception>();
        List<Page> shownPages = new List<Page>();
        TaskCompletionSource<string> pendingPick;
        string pendingPickKind;
        bool off;
        bool hostsWatched;
        Element typedInto;

        public Phone()
        {
            ServerUrl = Environment.GetEnvironmentVariable("SOLRIVIK_SERVER");
            DataFolder = DefaultDataFolder;
            var locale = Environment.GetEnvironmentVariable("SOLRIVIK_PHONE_LOCALE");
            Locale = string.IsNullOrEmpty(locale) ? "en-US" : locale;
        }

        static string DefaultDataFolder
        {
            get
            {
                var data = Environment.GetEnvironmentVariable("SOLRIVIK_PHONE_DATA");
                return string.IsNullOrEmpty(data) ? Path.Combine(Path.GetTempPath(), "solrivik-phone") : data;
            }
        }

        // The data folder of the phone that runs now (else of the environment), created if missing.
        public static string DataFolderNow
        {
            get
            {
                var folder = Current?.DataFolder ?? DefaultDataFolder;
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // The phone that runs now (the Forms platform services belong to it).
        public static Phone Current { get; private set; }

        // SOLRIVIK_SERVER: where the phone's hosts file points the app's servers (e.g. http://127.0.0.1:5080).
        public string ServerUrl { get; set; }

        // SOLRIVIK_PHONE_DATA, else <temp>/solrivik-phone: the app's files on the phone (as stubs/Xamarin.Essentials).
        public string DataFolder { get; set; }

        // The phone's language and country (Android's default locale), e.g. es-ES; SOLRIVIK_PHONE_LOCALE, else en-US.
        public string Locale { get; set; }

        // The installed app's versionName and versionCode (its package's manifest).
        public string AppVersion { get; set; } = "1.0.0";

        public string AppVersionBuild { get; set; } = "1";

        // What the phone is: Android 14 (API 34).
        public int AndroidSdk { get; set; } = 34;

        public string OSVersion { get; set; } = "14";

        public string Model { get; set; } = "Phone stand-in";

        public string Manufacturer { get; set; } = "Solrivik";

        // How the screen stands (the app may lock or force it).
        public Brarovo.Solrivik.Comun.Services.DeviceOrientation Orientation { get; set; } = Brarovo.Solrivik.Comun.Services.DeviceOrientation.Portrait;

        public bool StatusBarVisible { get; set; } = true;

        // The URL of the intent that started the app, or of the last `open` when OpenUrl is not set.
        public string ExternalUrl { get; set; }

        // How long a command waits at most for the app to go idle.
        public TimeSpan WaitLimit { get; set; } = TimeSpan.FromSeconds(20);

        public MainLoop Loop { get; private set; }

        public Application App { get; private set; }

        // `open <url>`: a new intent for the running app (MainActivity.OnNewIntent). Runs on the main thread.
        // Unset, the URL is kept in ExternalUrl.
        public Action<string> OpenUrl { get; set; }

        // `push <json>`: a push notification tapped (the intent its extras carry). Runs on the main thread.
        public Action<string> PushTapped { get; set; }

        // `back`: the activity's own back handling (MainActivity.OnBackPressed before base.OnBackPressed); true when
        // handled. Unset, the top popup gets the key first. Either way, unhandled goes to the Forms platform.
        public Func<Task<bool>> BackPressed { get; set; }

        // Raised on the main thread when the app opens a photo/file picker; `pick <file>` answers it.
        public event Action<string> PickerRequested;

        // Starts the app as MainActivity does: Forms platform, then the application, then its start.
        public void Start(Func<Application> createApp, string externalUrl)
        {
            if (Loop != null)
            {
                throw new InvalidOperationException("The phone is already started.");
            }
            Current = this;
            ExternalUrl = externalUrl;
            Directory.CreateDirectory(DataFolder);
            // The stand-ins of Xamarin.Essentials and Akavache keep their files in the same folder.
            Environment.SetEnvironmentVariable("SOLRIVIK_PHONE_DATA", DataFolder);
            // Android's Personal folder (Environment.SpecialFolder.Personal, where the app keeps its documents) is
            // the app's files folder: <data>/files.
            Directory.CreateDirectory(Path.Combine(DataFolder, "files"));
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(DataFolder, "files"));
            HttpWatch.Start();
            Loop = new MainLoop();
            Loop.Crashed += e => { lock (crashes) crashes.Add(e); };
            Loop.Invoke(() =>
            {
                Platform.Init(this);
                Droid.DeviceServices.Register();
                Droid.Geocoding.Register(this);
                Renderers.Subscribe(this);
                CreateActivity();
                MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, args) => dialogs.Add(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, args) => dialogs.Add(args));
                PopupNavigation.Instance.PopAllAsync(false);
                App = createApp();
                App.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                    {
                        DropModalPages();
                    }
                };
                PointAtServer();
                Loop.Frame = Frame;
                App.SendStart();
                return 0;
            });
        }

        // A new main page is a new root for Android's platform (Platform.SetPage): the modal pages shown over the old
        // main page go with it.
        void DropModalPages()
        {
            var navigation = App.MainPage?.Navigation;
            for (int count = navigation?.ModalStack.Count ?? 0; count > 0 && navigation.ModalStack.Count == count; count--)
            {
                navigation.PopModalAsync(false);
            }
        }

        // What the activity does before the app is created (MainActivity.cs, with the app).
        partial void CreateActivity();

        // The hosts file: once the app has loaded its configuration, its servers are the one at ServerUrl (again after
        // the app switches environment). Nothing changes when ServerUrl is not set.
        public void PointAtServer()
        {
            if (string.IsNullOrEmpty(ServerUrl))
            {
                return;
            }
            var server = new Uri(ServerUrl);
            HostsFile.Apply(server);
            if (!hostsWatched && DependencyService.Get<Brarovo.Solrivik.Comun.Services.IConfigurationService>() is Brarovo.Solrivik.Comun.Services.IConfigurationService configuration)
            {
                hostsWatched = true;
                configuration.OnEnviromentChanged += (sender, environment) => HostsFile.Apply(server);
            }
        }

        // The app asks the user for a photo or file: `show` tells, `pick <file>` gives its full path, `back` gives null.
        public Task<string> RequestPick(string kind)
        {
            pendingPick?.TrySetResult(null);
            pendingPick = new TaskCompletionSource<string>();
            pendingPickKind = kind;
            PickerRequested?.Invoke(kind);
            return pendingPick.Task;
        }

        // A line for the next `show` (a URI opened, a toast...).
        public void Notice(string text)
        {
            lock (notices)
            {
                notices.Add(text);
            }
        }

        public string Execute(string commandLine)
        {
            if (Loop == null || off)
            {
                return "the phone is off";
            }
            var line = (commandLine ?? "").Trim();
            int space = line.IndexOf(' ');
            var command = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();

            if (command == "quit")
            {
                Dispose();
                return "bye";
            }

            string result;
            if (command == "show" || command == "wait")
            {
                result = WaitIdle() ? (command == "wait" ? "idle" : "") : $"still busy after {WaitLimit.TotalSeconds:0}s";
                if (command == "show")
                {
                    string screen;
                    try
                    {
                        screen = Loop.Invoke(Show);
                    }
                    catch (Exception e)
                    {
                        screen = "! crash: " + e;
                    }
                    result = screen + (result == "" ? "" : "\n" + result);
                }
            }
            else
            {
                try
                {
                    result = Loop.Invoke(() => Run(command, rest));
                }
                catch (Exception e)
                {
                    result = "! crash: " + e;
                }
                var idle = WaitIdle();
                // The typed field keeps the keyboard until what the typing started is done (suggestions asked...).
                if (typedInto != null)
                {
                    var field = typedInto;
                    typedInto = null;
                    Loop.Invoke(() =>
                    {
                        Screen.Unfocus(field);
                        return 0;
                    });
                    idle = WaitIdle();
                }
                if (!idle)
                {
                    result += $"\nstill busy after {WaitLimit.TotalSeconds:0}s";
                }
            }
            return result + TakeCrashes();
        }

        public void Dispose()
        {
            if (Loop != null && !off)
            {
                off = true;
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, "Xamarin.SendAlert");
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet");
                Renderers.Unsubscribe(this);
                Loop.Stop();
                if (Current == this)
                {
                    Current = null;
                }
            }
        }

        bool WaitIdle() => Loop.WaitIdle(WaitLimit);

        string TakeCrashes()
        {
            lock (crashes)
            {
                var text = string.Concat(crashes.Select(e => "\n! crash: " + e));
                crashes.Clear();
                return text;
            }
        }

        string Run(string command, string rest)
        {
            if (rest == "" && (command == "tap" || command == "type" || command == "pick" || command == "open" || command == "locate" || command == "push"))
            {
                return "usage: tap <text|name|kind#n>, type <name> <text>, pick <file>, open <url>, locate <lat> <lng> [address], push <json>";
            }
            switch (command)
            {
                case "tap":
                    return Tap(rest);
                case "type":
                    var args = Screen.SplitFirst(rest);
                    return Type(args.Item1, args.Item2);
                case "pick":
                    return Pick(rest);
                case "open":
                    if (OpenUrl != null)
                    {
                        OpenUrl(rest);
                    }
                    else
                    {
                        ExternalUrl = rest;
                    }
                    return "opened " + rest;
                case "swipe":
                    return Swipe(rest);
                case "drag":
                    return Drag(rest);
                case "back":
                    Back();
                    return "back";
                case "locate":
                    return Droid.Geocoding.Locate(rest);
                case "push":
                    if (PushTapped == null)
                    {
                        return "no app takes the notification";
                    }
                    PushTapped(rest);
                    return "tapped the notification " + rest;
                default:
                    return "unknown command: " + command + " (show, tap, type, pick, open, swipe, drag, back, locate, push, wait, quit)";
            }
        }

        // What the user sees: the page (or top popup), the open dialog, the picker, and what happened meanwhile.
        string Show()
        {
            var text = new StringBuilder();
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                text.AppendLine(Screen.Describe(popup, "popup", null));
            }
            else if (shownPages.Count > 0)
            {
                text.AppendLine(Screen.Describe(shownPages.Last(), "page", shownPages));
            }
            else
            {
                text.AppendLine("(no page)");
            }
            if (dialogs.LastOrDefault() is object dialog)
            {
                text.AppendLine(DescribeDialog(dialog));
            }
            if (pendingPick != null)
            {
                text.AppendLine($"picker: choose a {pendingPickKind} (pick <file>)");
            }
            lock (notices)
            {
                notices.ForEach(n => text.AppendLine(n));
                notices.Clear();
            }
            return text.ToString().TrimEnd();
        }

        static string DescribeDialog(object dialog)
        {
            if (dialog is AlertArguments alert)
            {
                return $"alert \"{alert.Title}\": {alert.Message} " + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]"));
            }
            var sheet = (ActionSheetArguments)dialog;
            var buttons = new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Cancel });
            return $"actions \"{sheet.Title}\": " + string.Concat(buttons.Where(b => b != null).Select(b => $"[{b}]"));
        }

        string Tap(string target)
        {
            if (dialogs.LastOrDefault() is object dialog)
            {
                if (dialog is AlertArguments alert && (target == alert.Accept || target == alert.Cancel))
                {
                    dialogs.Remove(dialog);
                    alert.SetResult(target == alert.Accept && alert.Accept != null);
                    return "tapped " + target;
                }
                if (dialog is ActionSheetArguments sheet
                    && (target == sheet.Cancel || target == sheet.Destruction || (sheet.Buttons ?? new string[0]).Contains(target)))
                {
                    dialogs.Remove(dialog);
                    sheet.SetResult(target);
                    return "tapped " + target;
                }
                return $"no {target} in the dialog: " + DescribeDialog(dialog);
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var root = (Page)popup ?? shownPages.LastOrDefault();
            if (root == null)
            {
                return "no page";
            }
            var found = Screen.Find(root, popup == null ? shownPages : null, target);
            if (found == null && Screen.TapWord(root, popup == null ? shownPages : null, target) is string word)
            {
                return word;
            }
            if (found == null)
            {
                if (popup != null && target == "background")
                {
                    popup.SendBackgroundClick();
                    return "tapped the background";
                }
                return "nothing to tap: " + target;
            }
            return Screen.Tap(found);
        }

        string Type(string target, string text)
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var root = (Page)popup ?? Screen.ScreenRoot(App);
            var found = root == null || dialogs.Count > 0 ? null : Screen.FindInput(root, target);
            if (found == null)
            {
                return "nothing to type into: " + target;
            }
            typedInto = found;
            return Screen.Type(found, text);
        }

        string Pick(string file)
        {
            if (pendingPick == null)
            {
                return "no picker is open";
            }
            var path = Path.GetFullPath(file);
            if (!File.Exists(path))
            {
                return "no such file: " + path;
            }
            var pick = pendingPick;
            pendingPick = null;
            pick.TrySetResult(path);
            return "picked " + path;
        }

        // The back key, as MainActivity.OnBackPressed and then the Forms platform take it.
        async void Back()
        {
            if (dialogs.LastOrDefault() is object dialog)
            {
                dialogs.Remove(dialog);
                (dialog as AlertArguments)?.SetResult(false);
                (dialog as ActionSheetArguments)?.SetResult((dialog as ActionSheetArguments).Cancel);
                return;
            }
            if (pendingPick != null)
            {
                var pick = pendingPick;
                pendingPick = null;
                pick.TrySetResult(null);
                return;
            }
            if (BackPressed != null)
            {
                if (await BackPressed())
                {
                    return;
                }
            }
            else if (PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupPage popup)
            {
                if (!popup.SendBackButtonPressed())
                {
                    await PopupNavigation.Instance.RemovePageAsync(popup);
                }
                return;
            }
            // The Forms platform: an open flyout closes; else the top modal page (or the main page) takes it and an
            // unhandled modal page is popped.
            if (shownPages.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented) is FlyoutPage flyout)
            {
                flyout.IsPresented = false;
                return;
            }
            var modals = App.MainPage?.Navigation.ModalStack;
            var top = modals?.LastOrDefault() ?? App.MainPage;
            if (top == null || top.SendBackButtonPressed())
            {
                return;
            }
            if (modals.Count > 0)
            {
                await App.MainPage.Navigation.PopModalAsync();
                return;
            }
            Notice("back: the app went to the background");
        }

        // After each burst of work, as the platform's renderers would: every page on screen and every view in it is platform-enabled
        // (its pending alerts come through), laid out on the screen, and told it appears or disappears; list rows on
        // screen appear.
        void Frame()
        {
            var pages = Screen.ShownPages(App);
            foreach (var page in shownPages.Except(pages).Reverse())
            {
                page.SendDisappearing();
            }
            var old = shownPages;
            shownPages = pages;
            // Popup pages tell their own appearing (stubs/Rg.Plugins.Popup).
            var popups = PopupNavigation.Instance.PopupStack.ToList();
            foreach (var page in pages.Concat(popups))
            {
                var enabled = Screen.EnablePlatform(page);
                if (!old.Contains(page) && !popups.Contains(page))
                {
                    page.SendAppearing();
                }
                if (page.Bounds.Size != Platform.ScreenSize)
                {
                    page.Layout(new Rectangle(Point.Zero, Platform.ScreenSize));
                }
                else if (enabled)
                {
                    page.ForceLayout();
                }
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            Screen.SendRowsAppearing((Page)popup ?? pages.LastOrDefault());
        }
    }
}
