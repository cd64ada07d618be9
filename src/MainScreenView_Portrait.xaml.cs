/*
 * Runs the portrait main screen, whose central part is a bottom sheet that slides up by animating
 * bottomSheet.TranslationY, with negative values raising it. openBottomSheet, OnPanUpdated and
 * Minimise record the target position in y so the next pan starts from it; dismissBottomSheet
 * returns the sheet to 0 and, with openBottomSheet, keeps is_sheet_shown in step. Buttons fill the
 * sheet's GridFilter with content, open the share dialog, a popup or a browser, or push donation
 * and partnership pages. PortraitViewModel works out layout sizes once from the main page's bounds
 * and exposes them as bindable properties.
 */
using Syncfusion.XForms.PopupLayout;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainScreenView_Portrait:ContentView
    { public bool is_sheet_shown;


        MainScreenView_Portrait main;
        /// <summary>
        /// y holds the sheet's last requested translation, which OnPanUpdated adds each gesture's
        /// offset to.
        /// </summary>
        double x, y;

        public MainScreenView_Portrait ()
		{
			InitializeComponent ();
            // Tapping closebtmdrawer hides the sheet, drops its content and animates it back to 0;
            // hiding comes first, so the animation runs while the sheet is invisible.
            var img_click = new TapGestureRecognizer();
            img_click.Tapped += (s, e) =>
            {
                bottomSheet.IsVisible = false;
                GridFilter.Children.Clear();
                dismissBottomSheet();
            };
            closebtmdrawer.GestureRecognizers.Add(img_click);

            var weblink_click = new TapGestureRecognizer();
            // The task from Launcher.OpenAsync is not awaited, so the handler returns while the
            // browser opens.
            weblink_click.Tapped += (s, e) =>
            {
                Launcher.OpenAsync(new Uri("https://www.ministry.example"));
            };
                       websitelink.GestureRecognizers.Add(weblink_click);


            main = this;

		}

       /// <summary>
       /// Same steps as the close tap: hide, clear GridFilter, then dismiss, which also sets
       /// is_sheet_shown to false.
       /// </summary>
       public void CloseSheet()
        {
            bottomSheet.IsVisible = false;
            GridFilter.Children.Clear();
            dismissBottomSheet();            
        }

        /// <summary>
        /// Moves the sheet to Y = -1 over 20 ms, almost fully down, and records that in y;
        /// is_sheet_shown is left unchanged.
        /// </summary>
        public void Minimise()
        {
            int minimized = -1;
            bottomSheet.TranslateTo(bottomSheet.X, minimized, 20);
            y = minimized;
        }

              /// <summary>
              /// Being async void, it lets the click handler return while Share.RequestAsync runs.
              /// The store link is picked by comparing Device.RuntimePlatform with "iOS"; any other
              /// platform gets the Play Store text.
              /// </summary>
              async void OpenShare() {
            string storelink;
            if (Device.RuntimePlatform == "iOS")
            {

                storelink = "AppStore https://apps.apple.com/ug/app/id0000000000";
            }
            else
            {

                storelink = "Google PlayStore https://play.google.com/store/apps/details?id=org.example.tvapp";
            }

            
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = "I invite you to Catch up more stories on QuaveRen. Download the QuaveRen App from "+ storelink + ". Let's move the word of God to nations.",
                Title = "Share App"
            });
        }

        /// <summary>
        /// Focusing the search bar shows the sheet with whatever GridFilter currently holds and
        /// raises it to the open position.
        /// </summary>
        void SearchBar_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            bottomSheet.IsVisible = true;
            GridFilter.IsVisible = true;
            openBottomSheet();

        }

        void OnPanUpdated(Object sender, Xamarin.Forms.PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                // While dragging, the target is y plus the drag, held between 0 and -|Height *
                // 0.25 - Height|, which is -0.75 of the view height since both terms read the same
                // Height. With Height 800, y -200 and TotalY -500, the value -700 is clamped to
                // -600.
                case GestureStatus.Running:
                    // Translate and ensure we don't pan beyond the wrapped user interface element bounds.
                    double minY = Math.Max(Math.Min(0, y + e.TotalY), -Math.Abs(Height * 0.25 - this.Height));
                    bottomSheet.TranslateTo(bottomSheet.X, minY, 20);
                    break;

                // On release the sheet snaps to the lock state nearest the current translation
                // plus the total drag; Math.Min(0, -1000) is always -1000, so the target is never
                // more than 1000 units up.
                case GestureStatus.Completed:
                    // Store the translation applied during the pan
                    y = bottomSheet.TranslationY;
                    double locked_minY = Math.Max(Math.Min(0, -1000), -Math.Abs(getClosestLockState(e.TotalY + y)));


                    // Upward releases (negative TotalY) snap with SpringIn, others with SpringOut,
                    // both over 250 ms.
                    if (isSwipeUp(e))
                        bottomSheet.TranslateTo(bottomSheet.X, locked_minY, 250, Easing.SpringIn);
                    else
                        bottomSheet.TranslateTo(bottomSheet.X, locked_minY, 250, Easing.SpringOut);

                    // Stores the snap target rather than the animated TranslationY, so the next
                    // pan starts from where the sheet is heading.
                    y = locked_minY;
                    break;
            }
        }
        public bool isSwipeUp(PanUpdatedEventArgs e)
        {
            if (e.TotalY < 0)
                return true;
            return false;
        }

        /// <summary>
        /// Compares |TranslationY| as a fraction of the view height with 0, 0.5 and 0.85 and
        /// returns the nearest one in units; ties keep the earlier state because the test is
        /// strict. With Height 800 and -520, the fraction 0.65 is 0.15 from 0.5 and 0.2 from 0.85,
        /// so 400 is returned.
        /// </summary>
        public double getClosestLockState(double TranslationY)
        {
            double[] availableLockState = { 0, 0.5, 0.85 };
            //Convert Y coordinate to a proportion of bottomsheet's height
            double normalizedPosY = Math.Abs(TranslationY) / this.Height;
            //get the closet state to our normalized coordinate by
            //finding which lock state has the smallest gap or Y distance between our current location
            double closestDistance = 10000;
            int index = 0;
            for (int i = 0; i < availableLockState.Length; i++)
            {
                double state = availableLockState[i];
                double dis = Math.Abs(state - normalizedPosY);
                if (dis < closestDistance)
                {
                    closestDistance = dis;
                    index = i;
                }
            }
            double closestState = availableLockState[index];
            return getProportionCoordinate(closestState); //this function converts a proportion to actual coordinate according
                                                          //to bottomsheet's height
        }

        /// <summary>
        /// Uses the view's current Height, so every lock position scales with its laid-out size.
        /// </summary>
        public double getProportionCoordinate(double proportion)
        {
            return proportion * this.Height;
        }

       

        /// <summary>
        /// Proportion 0 yields 0, so the sheet animates back to its untranslated position over 450
        /// ms.
        /// </summary>
        public void dismissBottomSheet()
        {
            is_sheet_shown = false;
            double locked_minY = Math.Max(Math.Min(0, -1000), -Math.Abs(getProportionCoordinate(0)));
            bottomSheet.TranslateTo(bottomSheet.X, locked_minY, 450, Easing.SpringOut);
        }

        void btnpartner_Clicked(object sender, EventArgs e)
        {

            popupLayout.Show(false);
        }


        void xbtnback_Clicked(object sender, EventArgs e)
        {

            Minimise();
        }

       /// <summary>
       /// Each tap replaces GridFilter's content with a new ContactUsView at zero padding before
       /// raising the sheet, so earlier content is discarded.
       /// </summary>
       void xbtnnewsfeed_Clicked(object sender, EventArgs e)
        {

            bottomSheet.IsVisible = true;
            GridFilter.IsVisible = true;
            lblTitle.Text = "Drop us a Line";

            GridFilter.Padding = new Thickness(0);
            GridFilter.Children.Clear();
            GridFilter.Children.Add(new ContactUsView()) ;
            openBottomSheet();
        }
        void xbtnshare_Clicked(object sender, EventArgs e)
        {

            OpenShare();
        }
        /// <summary>
        /// Raises the sheet to 0.85 of the view height: Height 800 gives -680, while above a height
        /// of about 1176 the -1000 floor applies instead. y gets the target so dragging resumes
        /// from it.
        /// </summary>
        void openBottomSheet()
        {
            is_sheet_shown = true;
            double locked_minY = Math.Max(Math.Min(0, -1000), -Math.Abs(getProportionCoordinate(0.85)));
            bottomSheet.TranslateTo(bottomSheet.X, locked_minY, 150, Easing.BounceOut);
            y = locked_minY;
        }

        void MobileExpander_Expanding(object sender, Syncfusion.XForms.Expander.ExpandingAndCollapsingEventArgs e)
        {
           
        }
 void MobileExpander_Expanded(object sender, Syncfusion.XForms.Expander.ExpandedAndCollapsedEventArgs e)
        {
          
        }
        /// <summary>
        /// Pushes onto the main page's navigation stack without awaiting the returned task.
        /// </summary>
        void btnpaypal_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new DonatePage());

        }

        void btnmm_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PushAsync(new PartnershipPage());
        }

        void xbtnpartnerform_Clicked(object sender, EventArgs e)
        {

        }

    private void Responsiveness_Landscape(double Width, double Height)
        {
    }

}

    /// <summary>
    /// Static initializers run in textual order, so each derived size must stay below what it
    /// reads. With a 400 by 800 page: bannerheight 240, btnpanelheight 280, webviewheight 800 - 520
    /// = 280, button_width 106, imagewidth 58, button_font round(16.96) = 17, donate_popup 300,
    /// bannerpad 60, cards_width 76 and cards_font round(14.44) = 14.
    /// </summary>
    public class PortraitViewModel : INotifyPropertyChanged
    {
        //Display Info
        public static DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo; //this is the display information for the mainDisplayInfo of the devie


        //Screen height of the device mainDisplayInfo
        public static double ScreenHeight = Application.Current.MainPage.Bounds.Height;

        //Screen width of the device mainDisplayInfo
        public static double ScreenWidth = Application.Current.MainPage.Bounds.Width;

        //Banner constants
        public static double bannerheight = Math.Round(ScreenHeight * 0.30,MidpointRounding.AwayFromZero);
        /// <summary>
        /// As an instance field it is halved from ScreenWidth as that static stands when each
        /// instance is created.
        /// </summary>
        public double bannerwidth = ScreenWidth /2;

        //buttons panel constants
        public static double btnpanelheight = Math.Round(ScreenHeight * 0.35, MidpointRounding.AwayFromZero);

        //webview constants
        public static double webviewheight = ScreenHeight - (btnpanelheight + bannerheight);

        //button song title constants
        public static double button_width = Math.Round(ScreenWidth * 0.265, MidpointRounding.AwayFromZero);
        public static double imagewidth = Math.Round(button_width * 0.55, MidpointRounding.AwayFromZero);
        public static double button_font = Math.Round(button_width * 0.16, MidpointRounding.AwayFromZero);

        //webpage to be displeyed
        public static string source = "https://tv-station.example";

        public static double donate_popup = Math.Round(ScreenWidth * 0.75, MidpointRounding.AwayFromZero);

        public static double bannerpad = Math.Round(bannerheight * 0.25, MidpointRounding.AwayFromZero);

        //Cards View constants
        public static double cards_width = Math.Round(ScreenWidth * 0.19, MidpointRounding.AwayFromZero);
        public static double cards_font = Math.Round(cards_width * 0.19, MidpointRounding.AwayFromZero);


        public event PropertyChangedEventHandler PropertyChanged;

        public double CardsWidth { get => cards_width; set => SetProperty(ref cards_width, value); }
        public double CardsFont { get => cards_font; set => SetProperty(ref cards_font, value); }


        public double BannerPadding { get => bannerpad; set => SetProperty(ref bannerpad,value);}
        public double ButtonFont { get => button_font; set => SetProperty(ref button_font, value); }
        public double ButtonWidth { get => button_width; set => SetProperty(ref button_width, value); }
        public double ButtonImageWidth { get => imagewidth; set => SetProperty(ref imagewidth, value); }
        public double ButtonsViewHeight { get => btnpanelheight; set => SetProperty(ref btnpanelheight, value); }
        public double WebViewHeight { get => webviewheight; set => SetProperty(ref webviewheight, value); }
        public double DonatePopUpWidth {get => donate_popup;  set => SetProperty(ref donate_popup,value); }
        /// <summary>
        /// WebViewWidth and OverallWidth share the static ScreenWidth; a set through either raises
        /// PropertyChanged only under its own name.
        /// </summary>
        public double WebViewWidth { get => ScreenWidth; set => SetProperty(ref ScreenWidth, value); }
        public double OverallWidth { get => ScreenWidth; set => SetProperty(ref ScreenWidth, value); }
        public string WebViewSource { get => source; set => SetProperty(ref source, value); }
        public double BannerHeight { get => bannerheight; set => SetProperty(ref bannerheight, value); }
        public double BannerWidth { get => bannerwidth; set => SetProperty(ref bannerwidth, value); }

        /// <summary>
        /// Skips both the store and the event when Equals finds the values the same; otherwise the
        /// calling property's name goes out with PropertyChanged.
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
