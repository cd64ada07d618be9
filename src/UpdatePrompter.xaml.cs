/*
 * Shows an update prompt whose button opens this app's store listing, choosing the listing by the
 * platform the app is running on.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class UpdatePrompter : ContentPage
    {
        public UpdatePrompter()
        {
            InitializeComponent();
        }

        private void btnupdate_Clicked(object sender, EventArgs e)
        {
            string url;
            // Only iOS gets the App Store link; every other platform gets the Google Play link.
            if (Device.RuntimePlatform == Device.iOS)
            {
                url = "https://apps.apple.com/ug/app/idYOUR_APP_STORE_ID";
            }
            else
            {
                url = "https://play.google.com/store/apps/details?id=org.ministry.quaveren";
            }
            // The returned task is not awaited, so the handler returns before the launcher
            // finishes.
            Launcher.OpenAsync(new Uri(url));
        }
    }
}
