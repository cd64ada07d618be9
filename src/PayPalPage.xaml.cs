/*
 * Hosts a web view on a fixed payment page and shows a busy popup while each page is loading.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayPalPage : ContentPage
    {
        public PayPalPage()
        {
            InitializeComponent();
            webBrowser1.Source = "https://mobile.ministry.example/arktvpaypal.php";
        }

        private void webBrowser1_Navigating(object sender,WebNavigatingEventArgs e)
        {
            // Shown at each navigation start; the Navigated handler below hides it again.
            popupLayout.Show(false);
        }

        private void webBrowser1_Navigated(object sender, WebNavigatedEventArgs e)
        {
            popupLayout.Dismiss();
        }
    }
}
