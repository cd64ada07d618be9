/*
 * Hosts a web view that loads a fixed remote page, showing a popup while each navigation is under
 * way and dismissing it when the navigation ends.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileMoneyPage : ContentPage
    {
        public MobileMoneyPage()
        {
            this.InitializeComponent();
            webBrowser1.Source = "https://mobile.partner.example/arktvmm.php";
        }
        private void webBrowser1_Navigating(object sender, WebNavigatingEventArgs e)
        {
            popupLayout.Show(false);
        }

        private void webBrowser1_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Navigated also fires when a load fails, so the popup shown in Navigating is
            // dismissed either way.
            popupLayout.Dismiss();
        }
    }
}
