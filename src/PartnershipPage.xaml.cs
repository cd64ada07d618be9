/*
 * Opens one of two payment web pages when its button is tapped, using the system-preferred browser
 * with the page title shown and the toolbar and controls tinted the same dark colour.
 */
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartnershipPage : ContentPage
    {
        public PartnershipPage()
        {
            // Builds the controls declared in the page's XAML; this must run before any of them
            // are used.
            InitializeComponent();

        }
        private void btnpaypal_Clicked(object sender, EventArgs e)
        {
            string url = $"https://mobile.ministry-portal.example/paypal.php";
            var options = new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor = Color.FromHex("#02023e"),
                PreferredControlColor = Color.FromHex("#02023e"),

            };
            // OpenAsync is not awaited, so the handler returns at once while the browser opens.
            Browser.OpenAsync(url, options);
        }
        private void btnmm_Clicked(object sender, EventArgs e)
        {
            {
                string url = $"https://mobile.ministry-portal.example/mobilemoney.php";
                var options = new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Show,
                    PreferredToolbarColor = Color.FromHex("#02023e"),
                    PreferredControlColor = Color.FromHex("#02023e"),

                };
                // Uses the same launch settings as the other handler; only the target page
                // differs.
                Browser.OpenAsync(url, options);
            }
        }
    }
}
