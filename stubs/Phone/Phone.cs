// Stand-in for the phone that hosts the app (the Android/iOS project and Xamarin.Forms' platform,
// which can't be had here). It sets Xamarin.Forms up on a stand-in platform, starts the app as the
// phone does, prints the screen as text and takes commands from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class PhoneDevice : SynchronizationContext, IPlatformServices
    {
        static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static readonly BindablePropertyKey FocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        static bool registered;

        readonly BlockingCollection<Action> loop = new BlockingCollection<Action>();
        VisualElement focused;
        public Application App { get; private set; }
        /// <summary>
        /// The screen is fixed at 400 by 800 points until rotate swaps them, unlike a phone, which
        /// reports its real display size.
        /// </summary>
        public double Width { get; private set; } = 400;
        public double Height { get; private set; } = 800;
        public string RuntimePlatform { get; }

        PhoneDevice(string platform)
        {
            RuntimePlatform = platform;
        }

        public static PhoneDevice Start(string platform = "Android", bool offline = false)
        {
            var phone = new PhoneDevice(platform);
            SetSynchronizationContext(phone);
            Device.PlatformServices = phone;
            if (!registered)
            {
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
                Ticker.SetDefault(new StandInTicker());
                registered = true;
            }
            MessagingCenter.Instance.Unsubscribe<Page, AlertArguments>(typeof(PhoneDevice), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(PhoneDevice), Page.AlertSignalName, (page, alert) => phone.Alert(alert));
            Connectivity.NetworkAccess = offline ? NetworkAccess.None : NetworkAccess.Internet;

            phone.App = new QuaveRen.App();
            phone.App.NavigationProxy.Inner = new GlobalNavigation();
            phone.Join(phone.App);
            phone.App.DescendantAdded += (s, e) => phone.Join(e.Element);
            phone.Layout();
            phone.App.SendStart();
            phone.App.MainPage.SendAppearing();
            phone.Drain();
            return phone;
        }

        // What a renderer does for each element that joins the app.
        void Join(Element element)
        {
            if (element is VisualElement visual)
                PlatformEnabled.SetValue(visual, true);
            if (element is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) => Appear(navigation.Navigation.NavigationStack.Reverse().Skip(1).First(), e.Page);
                navigation.Popped += (s, e) => Appear(e.Page, navigation.CurrentPage);
            }
            if (element is WebView web)
            {
                Load(web);
                web.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == WebView.SourceProperty.PropertyName)
                        Load(web);
                };
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Join(child);
        }

        static void Appear(Page gone, Page shown)
        {
            gone.SendDisappearing();
            shown.SendAppearing();
        }

        // A web view loads as a phone's would: Navigating, then Navigated once the page is in.
        void Load(WebView web)
        {
            if (web.Source == null)
                return;
            var url = (web.Source as UrlWebViewSource)?.Url;
            BeginInvokeOnMainThread(() =>
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
                ((IWebViewController)web).SendNavigating(navigating);
                if (!navigating.Cancel)
                    BeginInvokeOnMainThread(() => ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success)));
            });
        }

        void Alert(AlertArguments alert)
        {
            Console.WriteLine($"[alert] {alert.Title}: {alert.Message.Replace("\n", " ")} [{alert.Accept ?? alert.Cancel}]");
            BeginInvokeOnMainThread(() => alert.SetResult(alert.Accept != null));
        }

        // Runs queued actions in order; background work gets a moment to queue more.
        public void Drain()
        {
            while (loop.TryTake(out var action, 100))
                action();
            Layout();
        }

        void Layout()
        {
            var screen = new Rectangle(0, 0, Width, Height);
            if (App.MainPage.Bounds != screen)
                App.MainPage.Layout(screen);
            else
                App.MainPage.ForceLayout();
            CurrentPage.ForceLayout();
            foreach (var layout in Visible(CurrentPage).OfType<Layout>())
                layout.ForceLayout();
        }

        public Page CurrentPage => App.MainPage is NavigationPage navigation ? navigation.CurrentPage : App.MainPage;

        public void Run(string command)
        {
            var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            switch (parts[0])
            {
                case "tap" when parts.Length > 1:
                    Tap(Find(command.Trim().Substring(4), v => v is Button || v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()));
                    break;
                case "type" when parts.Length > 1:
                    ((InputView)Find(parts[1], v => v is InputView)).Text = parts.Length > 2 ? parts[2] : "";
                    break;
                case "focus" when parts.Length > 1:
                    Focus(Find(parts[1], v => true));
                    break;
                case "drag" when parts.Length > 2:
                    var view = Find(parts[1], v => v.GestureRecognizers.OfType<PanGestureRecognizer>().Any());
                    var pan = (IPanGestureController)view.GestureRecognizers.OfType<PanGestureRecognizer>().First();
                    pan.SendPanStarted(view, 1);
                    pan.SendPan(view, 0, double.Parse(parts[2]), 1);
                    pan.SendPanCompleted(view, 1);
                    break;
                case "rotate":
                    (Width, Height) = (Height, Width);
                    break;
                case "back":
                    if (!App.MainPage.SendBackButtonPressed())
                        Console.WriteLine("[back] not handled: the phone leaves the app");
                    break;
                default:
                    Console.WriteLine($"unknown command: {command}");
                    return;
            }
            Drain();
        }

        void Tap(View view)
        {
            if (view is Button button)
                ((IButtonController)button).SendClicked();
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        void Focus(View view)
        {
            if (focused != null)
                focused.SetValueFromRenderer(FocusedKey, false);
            focused = view;
            view.SetValueFromRenderer(FocusedKey, true);
        }

        // A name is a view's x:Name, optionally after the name of the view that holds it
        // (ContactUsView/txtfname); tap also takes a button's or label's text.
        public View Find(string name, Func<View, bool> fits)
        {
            var split = name.Split('/');
            var found = Visible(CurrentPage).OfType<View>().Where(fits).Where(v =>
                (v.StyleId == split.Last() || split.Length == 1 && Text(v) == name)
                && (split.Length == 1 || Holder(v) == split[0])).ToList();
            if (found.Count != 1)
                throw new CommandError(found.Count == 0 ? $"no such view: {name}" : $"{name} names {found.Count} views: qualify it");
            return found[0];
        }

        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var inner in Visible(child))
                    yield return inner;
        }

        static string Text(Element element) => element switch
        {
            Label label => label.Text,
            Button button => button.Text,
            _ => null
        };

        static string Holder(Element element)
        {
            for (var parent = element.Parent; parent != null; parent = parent.Parent)
                if (parent.GetType().Assembly == typeof(QuaveRen.App).Assembly)
                    return parent.GetType().Name;
            return null;
        }

        static string Name(Element element) => element.StyleId == null ? "" : $" {Holder(element)}/{element.StyleId}";

        public void Print()
        {
            var page = CurrentPage;
            var title = NavigationPage.GetTitleView(page) is View titleView ? string.Join(" ", Visible(titleView).Select(Text).Where(t => t != null)) : page.Title;
            Console.WriteLine($"=== {page.GetType().Name}{(string.IsNullOrEmpty(title) ? "" : $" \"{title}\"")} ({Width}x{Height})");
            Print(page, "");
        }

        void Print(Element element, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var line = element switch
            {
                Label label => $"label{Name(element)}: {label.Text}",
                Button button => $"button{Name(element)}: {button.Text}",
                InputView input => $"{input.GetType().Name.ToLowerInvariant()}{Name(element)}: \"{input.Text}\"",
                WebView web => $"web{Name(element)}: {(web.Source as UrlWebViewSource)?.Url}",
                ActivityIndicator activity when activity.IsRunning => $"activity{Name(element)}: running",
                SfBusyIndicator busy => $"busy: {busy.Title}",
                View view when view.GestureRecognizers.OfType<PanGestureRecognizer>().Any() => $"sheet{Name(element)}: translationY={view.TranslationY:0.##}",
                _ => null
            };
            if (line != null)
                Console.WriteLine(indent + line);
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                var inner = indent;
                if (element is SfPopupLayout popup && child != popup.Content)
                {
                    Console.WriteLine(indent + "popup:");
                    inner += "  ";
                }
                Print(child, inner);
            }
        }

        public static int Main(string[] args)
        {
            var platform = args.SkipWhile(a => a != "--platform").Skip(1).FirstOrDefault() ?? "Android";
            try
            {
                var phone = Start(platform, args.Contains("--offline"));
                phone.Print();
                string command;
                while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
                {
                    Console.WriteLine($"> {command}");
                    try
                    {
                        phone.Run(command);
                    }
                    catch (CommandError e)
                    {
                        Console.WriteLine(e.Message);
                        continue;
                    }
                    phone.Print();
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine($"[crash] {e}");
                return 1;
            }
        }

        // The main loop: async continuations and BeginInvokeOnMainThread both land here.
        public override void Post(SendOrPostCallback d, object state) => loop.Add(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => d(state);

        /// <summary>
        /// Always false, unlike a phone's platform services, which report true when called off the
        /// UI thread.
        /// </summary>
        public bool IsInvokeRequired => false;
        /// <summary>
        /// Fixed at Light, whereas a phone reports the theme the user has chosen.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => loop.Add(action);
        public Ticker CreateTicker() => new StandInTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        /// <summary>
        /// Gives Color.Default for every name, whereas a phone's platform services look the name up
        /// among the platform's own colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws on every call, where a phone hands back the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("the phone stand-in has no isolated storage");
        /// <summary>
        /// Only writes the URI as a [launcher] line, where a phone would open it in the matching
        /// app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[launcher] {uri}");
        /// <summary>
        /// Only prints [quit]: the process and the app keep running, unlike a phone, where the app
        /// closes.
        /// </summary>
        public void QuitApplication() => Console.WriteLine("[quit]");
        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() => { if (callback()) StartTimer(interval, callback); }));

        /// <summary>
        /// Sizes are fixed for every platform and element type, and targetElementType and
        /// useOldSizes are ignored, whereas a phone's values depend on its platform and settings.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small or NamedSize.Caption => 12,
            NamedSize.Medium or NamedSize.Subtitle => 17,
            NamedSize.Large or NamedSize.Title or NamedSize.Header => 22,
            _ => 14
        };

        // Text measure: 8 points a character, 20 a line, wrapped at the width given.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No native control is measured. An unbounded width falls back to the screen width,
            // and heightConstraint is ignored. Example: a 30-character label gives 30 × 8 + 16 =
            // 256 points; at width 400 that is one line, so the size is 256 by 40.
            var width = double.IsInfinity(widthConstraint) ? Width : widthConstraint;
            var text = (Text(view) ?? (view as InputView)?.Text ?? "").Length * 8.0 + 16;
            var lines = Math.Max(1, Math.Ceiling(text / Math.Max(width, 1)));
            return new SizeRequest(new Size(Math.Min(text, width), lines * 20 + 20));
        }

        public class CommandError : Exception
        {
            public CommandError(string message) : base(message) { }
        }

        // The platform's own navigation: without a NavigationPage a phone pushes and pops no page.
        class GlobalNavigation : NavigationProxy
        {
            protected override Task<Page> OnPopAsync(bool animated) =>
                throw new InvalidOperationException($"PopAsync is not supported globally on {Device.RuntimePlatform}, please use a NavigationPage.");
            protected override Task OnPushAsync(Page page, bool animated) =>
                throw new InvalidOperationException($"PushAsync is not supported globally on {Device.RuntimePlatform}, please use a NavigationPage.");
        }

        class StandInTicker : Ticker
        {
            /// <summary>
            /// Reports the system ticker as off and starts no timer, unlike a phone's ticker, which
            /// drives animation frames from the display.
            /// </summary>
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
