/*
 * Supplies the landscape main screen: the view only loads its XAML, while LandscapeViewModel works
 * out layout sizes once from the main page's bounds and exposes them as bindable properties. All
 * sizes come from static and instance field initializers, so they reflect the page size at the
 * moment the type is first used and are not recomputed on rotation or resize. Each property setter
 * goes through SetProperty, which stores the value and raises PropertyChanged with the property's
 * own name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainScreenView_Landscape:ContentView
    {

        public MainScreenView_Landscape ()
		{
			InitializeComponent ();
        }
	}

    /// <summary>
    /// Static initializers run in textual order, so every derived size must stay below the fields
    /// it reads; moving one above its source would read 0. Properties backed by static fields share
    /// their value across all instances, but a set raises PropertyChanged only on the instance it
    /// went through.
    /// </summary>
    public class LandscapeViewModel : INotifyPropertyChanged
    {
        //Display Info
        public static DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo; //this is the display information for the mainDisplayInfo of the devie


        //Screen height of the device mainDisplayInfo
        public static double ScreenHeight = Application.Current.MainPage.Bounds.Height;

        //Screen width of the device mainDisplayInfo
        public static double ScreenWidth = Application.Current.MainPage.Bounds.Width;

        //Banner constants
        public static double bannerheight = Math.Round(ScreenHeight * 0.30,MidpointRounding.AwayFromZero);

        //buttons panel constants
        public static double btnpanelheight = Math.Round(ScreenHeight * 0.35, MidpointRounding.AwayFromZero);

        //webview constants
        public static double webviewheight = ScreenHeight ;

        //button song title constants
        public static double imagewidth = Math.Round((ScreenWidth-150) / 4 , MidpointRounding.AwayFromZero);
        /// <summary>
        /// With a 900-wide page, imagewidth is round(750 / 4) = 188, button_width is round(282) =
        /// 282 and button_font is round(56.4) = 56.
        /// </summary>
        public static double button_width = Math.Round(imagewidth *1.5, MidpointRounding.AwayFromZero);
        public static double button_font = Math.Round(button_width * 0.2, MidpointRounding.AwayFromZero);

        //webpage to be displeyed
        public static string source = "https://tv-station.example";

      public double bannerwidth = ScreenWidth / 2;
        private double gridrest = ScreenHeight-20;

       public static double rowspacing = 40;
        public static double padding = 12;
        /// <summary>
        /// Height left after one row gap and the padding: a 400-high page gives 400 - 52 = 348, so
        /// rowheight below is 87.
        /// </summary>
        public static double menu_grid = ScreenHeight - (rowspacing+padding);
        private double rowheight = menu_grid / 4;
        /// <summary>
        /// Half the page less 100, split in two: a 900-wide page gives (450 - 100) / 2 = 175.
        /// </summary>
        private double columnwidth = ((ScreenWidth / 2)-(100))/2;
         /// <summary>
         /// Convert.ToInt32 rounds to the nearest even number on a .5 tie; with menu_grid 348 this
         /// is 50.46, stored as 50.
         /// </summary>
         private double image_width = Convert.ToInt32((menu_grid/4)*0.58);
        /// <summary>
        /// Left unrounded: with menu_grid 348 the two font sizes are 16.095 and 15.225.
        /// </summary>
        private double font_size = ((menu_grid / 4)*0.185);
        private double font_size_terms = ((menu_grid / 4)*0.175);


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting WebViewHeight or WebViewWidth overwrites the shared static ScreenHeight or
        /// ScreenWidth, but sizes already derived from them keep their old values.
        /// </summary>
        public double WebViewHeight { get => ScreenHeight;  set => SetProperty(ref ScreenHeight, value); }
        public double WebViewWidth { get => ScreenWidth; set => SetProperty(ref ScreenWidth, value); }
        public string WebViewSource { get => source; set => SetProperty(ref source, value); }
        public double BannerHeight { get => bannerheight; set => SetProperty(ref bannerheight, value); }
        public double BannerWidth { get => bannerwidth; set => SetProperty(ref bannerwidth, value); }
        public double Gridrest { get => gridrest; set => SetProperty(ref gridrest, value); }
        public double RowHeight { get => rowheight; set => SetProperty(ref rowheight, value); }
        public double ColumnWidth { get => columnwidth; set => SetProperty(ref columnwidth, value); }
        public double Image_width { get => image_width; set => SetProperty(ref image_width, value); }
        public double Font_size { get => font_size; set => SetProperty(ref font_size, value); }
        public double Font_size_terms { get => font_size_terms; set => SetProperty(ref font_size_terms, value); }
        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one;
        /// CallerMemberName fills in the calling property's name, such as BannerHeight.
        /// </summary>
        bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
