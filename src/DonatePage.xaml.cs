/*
 * Opens one of two donation web pages in the system browser when one of two buttons is tapped, and
 * runs or stops an activity indicator as navigation starts and ends. Both click handlers follow
 * the same path: they queue work on the thread pool, which posts an async call to the main thread
 * that opens the page with shared browser options. The two navigation handlers need no call order
 * beyond starting before finishing.
 */
using System;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DonatePage : ContentPage
    {
        public DonatePage()
        {
            InitializeComponent();
        }
    
        /// <summary>
        /// The void handler returns at once; the browser opens later, once the posted lambda runs
        /// on the main thread.
        /// </summary>
        private void btnpaypal_Clicked(object sender, EventArgs e)
        {
            var c = Color.FromHex("#02023e");
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // open browser
                    var WebLink = @"https://donate.example/paypal.php";
                    // SystemPreferred lets the platform choose its preferred in-app browser, and c
                    // is passed as both the toolbar and control color, which the platform may or
                    // may not apply.
                    await Browser.OpenAsync(WebLink, new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show,
                        PreferredToolbarColor = c,
                        PreferredControlColor = c,

                    });



                });
            });
        }
        private void btnmm_Clicked(object sender, EventArgs e)
        {
            var c = Color.FromHex("#02023e");
            Task.Run(() =>
            {
                // Same path as the other button, differing only in the page opened.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // open browser
                    var WebLink = @"https://donate.example/mobilemoney.php";
                    await Browser.OpenAsync(WebLink, new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show,
                        PreferredToolbarColor = c,
                        PreferredControlColor = c,

                    });

                });
            });
        }

        private void webBrowser1_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Runs from navigation start until the matching Navigated handler stops it.
            defaultActivityIndicator.IsRunning = true;
        }

        private void webBrowser1_Navigated(object sender, WebNavigatedEventArgs e)
        {
            defaultActivityIndicator.IsRunning = false;
        }


    }
}
