/*
 * Shows one of two screen views by page orientation, swapping them whenever the page's size
 * changes. A welcome alert appears only while App.isloaded is false. The back button first closes
 * the portrait view's sheet if it is open. The static mainPage field holds the most recently
 * constructed instance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    public partial class MainPage : ContentPage
    {
        public static MainPage mainPage;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!App.isloaded)
            {
                await DisplayAlert("Welcome to QuaveRen App", " -To turn on Sound tap the Video and hold the mute button\n\n -To View FullScreen, Ensure Rotate mode is enabled and Rotate Phone.\n\n\n Happy Streaming !!", "Ok");
            }
            // Set only after the alert is dismissed, so later appearances skip it.
            App.isloaded = true;
        }

        protected override bool OnBackButtonPressed()
        {
            if (mp != null && mp.is_sheet_shown)
            {
                mp.CloseSheet();
                // Returning true consumes the back press, so the page stays.
                return true;
            }
            return base.OnBackButtonPressed();
        }
        public MainPage()
        {
            InitializeComponent();
            this.SizeChanged += MainPageSizeChanged;
            mainPage = this;




        }
        /// <summary>
        /// Each view is built lazily once and then reused, so rotating back restores the same
        /// instance with its state.
        /// </summary>
        MainScreenView_Portrait mp;
        MainScreenView_Landscape ml;
        System.Collections.ObjectModel.ObservableCollection<FileImageSource> imageSources = new System.Collections.ObjectModel.ObservableCollection<FileImageSource>();

        private void MainPageSizeChanged(object sender, EventArgs e)
        {
            // Equal sides take the landscape branch; for example, 400 by 400 shows ml.
            if (Height > Width)
            {
                if (mp == null)
                {
                    mp = new MainScreenView_Portrait();
                }
                Content = mp;
            }
            else
            {
                if (ml == null)
                {
                    ml = new MainScreenView_Landscape();
                }
                Content = ml;
            }
        }

    }
}
