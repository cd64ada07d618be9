using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class NoInternetPage : ContentPage
    {
        public NoInternetPage()
        {
            InitializeComponent();
        }
        private void btnunderstood_Clicked(object sender, EventArgs e)
        {
            // Pops from the main page's navigation stack, which App opens with this page; the
            // returned task is not awaited.
            Application.Current.MainPage.Navigation.PopAsync();
        }
    }
}
