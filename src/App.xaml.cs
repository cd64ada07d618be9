/*
 * Chooses the app's first page at startup. With no internet it opens NoInternetPage. Otherwise it
 * asks a server for the current version number and the stream link, then opens MainPage if the
 * version matches the built-in number and UpdatePrompter if it does not. IsValidEmail is a shared
 * helper that the form views call before they submit.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace QuaveRen
{
    public partial class App : Application
    {
        public static double r_Height;
        public static double r_Width;

        public static DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
      
        /// <summary>
        /// The constructor replaces this default with the server's reply; if a request throws
        /// before that assignment, the default stays.
        /// </summary>
        public static string linkfile = "http://203.0.113.10:8080/hlslive/test/test.m3u8";
   
        /// <summary>
        /// Compared for exact equality with the server's number, so any other value, higher or
        /// lower, leads to UpdatePrompter.
        /// </summary>
        public static double version_number = 9000;

        public static int streamview = 0;
        public static Boolean isloaded = false;

        public App()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            InitializeComponent();
            string platform;
            if (Device.RuntimePlatform == "iOS") {
                platform = "iOS";
            } else {
                platform = "android";
            }
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) {
                MainPage = new NavigationPage(new NoInternetPage());
            } else {
                try {
                    // The version reply must parse as a double; a parse failure, like a failed
                    // request, lands in the catch below and shows NoInternetPage. Example: reply
                    // "9000" equals version_number and opens MainPage, reply "9001" opens
                    // UpdatePrompter.
                    var updatenum = Web.GetPost("http://www.mobile.streamhost.example/appversion.php",
                      new string[4] { "platform", platform,"appname","quaveren"});
                    linkfile = Web.GetPost("http://www.mobile.streamhost.example/arktvlink.php",
                      new string[2] { "platform", "tv"});

                    
                    if (version_number == double.Parse(updatenum)) {
                        MainPage = new NavigationPage(new MainPage());
                        (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.FromHex("#02023e");
                    } else {
                        MainPage = new NavigationPage(new UpdatePrompter());
                        (Application.Current.MainPage as NavigationPage).BarBackgroundColor = Color.FromHex("#02023e");
                    }
                } catch (Exception) {
                    MainPage = new NavigationPage(new NoInternetPage());
                }
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }
        protected override void OnSleep()
        {
            base.OnSleep();
        }
        protected override void OnResume()
        {
            base.OnResume();
        }

        public static bool IsValidEmail(string email)
        {
            string DomainMapper(Match match)
            {
                // Use IdnMapping class to convert Unicode domain names.
                IdnMapping idn = new IdnMapping();

                // Pull out and process domain name (throws ArgumentException on invalid)
                string domainName = idn.GetAscii(match.Groups[2].Value);

                return match.Groups[1].Value + domainName;
            }

            if (string.IsNullOrWhiteSpace(email)) {
                return false;
            }

            try {
                // Normalize the domain
                email = Regex.Replace(email, @"(@)(.+)$", DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));
            } catch (RegexMatchTimeoutException) {
                return false;
            } catch (ArgumentException) {
                return false;
            }

            try {
                return Regex.IsMatch(email,
                      @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                      RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            } catch (RegexMatchTimeoutException) {
                return false;
            }
        }
    }
}
