/*
 * Runs the app end to end through PhoneDevice commands. The tests check the pages it shows, the
 * lines the phone host and the Essentials imitation print ([alert], [launcher], [browser],
 * [share], [back]) and the forms the server records. Each test starts its own phone, which
 * replaces the previous one as the synchronization context and platform services. Tests that
 * change a server setting put it back in finally, because the server and its forms file are shared
 * by the whole collection.
 */
using System.Linq;
using Phone;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xunit;

namespace QuaveRen.Tests
{
    public class JobTests : AppTest
    {
        public JobTests(ServerFixture server) : base(server)
        {
        }

        [Fact]
        public void StartWithTheCurrentVersionShowsTheMainPageAndWelcomesOnce()
        {
            // App.isloaded is static and outlives phones started earlier in the process, so it is
            // reset before this phone starts.
            App.isloaded = false;
            var phone = Start();

            var navigation = Assert.IsType<NavigationPage>(phone.App.MainPage);
            Assert.IsType<MainPage>(navigation.CurrentPage);
            Assert.Equal(Color.FromHex("#02023e"), navigation.BarBackgroundColor);
            // Links:tv is the answer /arktvlink.php gives when the posted platform is tv.
            Assert.Equal(Server["Links:tv"], App.linkfile);
            phone.Run("tap Partner");
            phone.Run("tap Donate");
            phone.Run("back");
            Assert.IsType<MainPage>(phone.CurrentPage);
            // Across start-up, the visit to Donate and the back, exactly one output line may carry
            // the welcome alert.
            Assert.Single(Output.ToString().Split('\n'), line => line.StartsWith("[alert] Welcome to QuaveRen App"));
        }

        [Theory]
        [InlineData("Android", "android", "[launcher] https://play.google.com/store/apps/details?id=org.ministry.quaveren")]
        [InlineData("iOS", "iOS", "[launcher] https://apps.apple.com/ug/app/idYOUR_APP_STORE_ID")]
        public void AnotherPublishedVersionShowsTheUpdatePrompt(string platform, string key, string store)
        {
            // 9001 differs from the 9000 restored below, so the server reports another published
            // version for this platform key.
            Server[$"Versions:{key}:quaveren"] = "9001";
            try
            {
                var phone = Start(platform);
                Assert.IsType<UpdatePrompter>(phone.CurrentPage);
                phone.Run("tap Update");
                // Both OpenUriAction and Essentials' Launcher print the store address as a
                // [launcher] line.
                Assert.Contains(store, Output.ToString());
            }
            finally
            {
                Server[$"Versions:{key}:quaveren"] = "9000";
            }
        }

        [Fact]
        public void OfflineOrUnreachableServerShowsTheNoInternetPage()
        {
            // offline sets Connectivity.NetworkAccess to None before the app starts. Tapping
            // Understood then leaves the app on the same page.
            var phone = Start(offline: true);
            Assert.IsType<NoInternetPage>(phone.CurrentPage);
            phone.Run("tap Understood");
            Assert.IsType<NoInternetPage>(phone.CurrentPage);

            // Online this time, but the default proxy points at a closed port, so the server can't
            // be reached.
            phone = WhileUnreachable(() => Start());
            Assert.IsType<NoInternetPage>(phone.CurrentPage);
            phone.Run("tap Understood");
        }

        [Fact]
        public void TurningThePhoneShowsTheFullScreenStreamAndBack()
        {
            var phone = Start();
            var page = (MainPage)phone.CurrentPage;
            var portrait = Assert.IsType<MainScreenView_Portrait>(page.Content);

            // rotate swaps 400x800 to 800x400. Run then drains the loop and lays MainPage out on
            // the new screen, so the page's Content changes before the asserts.
            phone.Run("rotate");
            var landscape = Assert.IsType<MainScreenView_Landscape>(page.Content);
            var model = (LandscapeViewModel)landscape.BindingContext;
            Assert.Equal((800.0, 400.0), (model.WebViewWidth, model.WebViewHeight));
            var stream = (WebView)landscape.Content;
            Assert.Equal((800.0, 400.0), (stream.WidthRequest, stream.HeightRequest));
            // Width is the laid-out width, which proves the layout pass ran and not just the size
            // request.
            Assert.Equal(800, stream.Width);

            phone.Run("rotate");
            // Rotating back restores the same portrait instance, not a new one.
            Assert.Same(portrait, page.Content);
        }

        [Fact]
        public void DropUsALineSendsTheFeedbackForm()
        {
            var phone = Start();
            // A bare name matches a Button's or Label's text as well as an x:Name.
            phone.Run("tap Drop us a Line");
            Assert.Equal("Drop us a Line", ((Label)phone.Find("lblTitle", v => true)).Text);

            Fill(phone, "ContactUsView", ("txtfname", "Ann"), ("txtlname", "Okello"), ("txtemail", "ann@example.org"),
                ("txtcountry", "Uganda"), ("txtphone", "+256 700000003"), ("txtmsg", "Tea & cake"));
            phone.Run("tap Send");

            // The server joins the fields with & as they came, unencoded, so "Tea & cake" and the
            // "+" stay raw. Last() is this test's form, because the file is shared.
            Assert.Equal("feedback=yes&fname=Ann&lname=Okello&country=Uganda&emailaddress=ann@example.org&phone=+256 700000003&msg=Tea & cake", Server.Forms().Last());
            Assert.Contains("[alert] Send: Thankyou for your Feedback.", Output.ToString());
        }

        [Fact]
        public void TheMainScreenRegistersForTheConference()
        {
            var phone = Start();
            // The ConferenceView prefix restricts each match to views held inside that type. Find
            // throws when a name matches more than one view.
            Fill(phone, "ConferenceView", ("txtfname", "Ben"), ("txtlname", "Mukasa"), ("txtemail", "ben@example.org"), ("txtcountry", "Kenya"));
            phone.Run("tap Register");

            Assert.Equal("conference=yes&fname=Ben&lname=Mukasa&country=Kenya&emailaddress=ben@example.org", Server.Forms().Last());
            Assert.Contains("[alert] Registered: Thankyou for registering", Output.ToString());
        }

        [Theory]
        [InlineData("Android", "Google PlayStore https://play.google.com/store/apps/details?id=org.example.tvapp.")]
        [InlineData("iOS", "AppStore https://apps.apple.com/ug/app/id0000000000.")]
        public void ShareCarriesTheStoreLinkForThePlatform(string platform, string store)
        {
            var phone = Start(platform);
            phone.Run("tap Share");
            Assert.Contains($"[share] Share App: I invite you to Catch up more stories on QuaveRen. Download the QuaveRen App from {store}", Output.ToString());
        }

        [Fact]
        public void TheWebsiteLinkOpensTheMinistrysWebsite()
        {
            var phone = Start();
            phone.Run("tap websitelink");
            Assert.Contains("[launcher] https://www.ministry.example/", Output.ToString());
        }

        [Fact]
        public void ThePartnerPopupLeadsToDonateAndPartnership()
        {
            var phone = Start();
            phone.Run("tap Partner");
            phone.Run("tap Donate");
            Assert.IsType<DonatePage>(phone.CurrentPage);
            phone.Run("back");
            phone.Run("tap Partnership");
            Assert.IsType<PartnershipPage>(phone.CurrentPage);
        }

        [Fact]
        public void TheBottomSheetOpensSnapsMinimisesAndCloses()
        {
            var phone = Start();
            // Found by x:Name with any view allowed; it is found before focus so its TranslationY
            // can be followed.
            var sheet = phone.Find("bottomSheet", v => true);
            phone.Run("focus searchBar");
            Assert.Equal(-680, sheet.TranslationY, 3);
            // drag sends PanStarted, one pan update with TotalY 300, and PanCompleted. From -680
            // the sheet then settles at -400.
            phone.Run("drag bottomSheet 300");
            Assert.Equal(-400, sheet.TranslationY, 3);
            phone.Run("tap Minimise");
            Assert.Equal(-1, sheet.TranslationY);
            phone.Run("drag bottomSheet -300");
            Assert.Equal(-400, sheet.TranslationY, 3);

            phone.Run("tap Drop us a Line");
            var filter = (Grid)phone.Find("GridFilter", v => true);
            Assert.IsType<ContactUsView>(Assert.Single(filter.Children));
            // Closing with X hides the sheet, empties GridFilter and returns TranslationY to 0.
            phone.Run("tap X");
            Assert.False(sheet.IsVisible);
            Assert.Empty(filter.Children);
            Assert.Equal(0, sheet.TranslationY, 3);

            phone.Run("tap Drop us a Line");
            // With the form open, back is handled inside the app: no "[back] not handled" line is
            // printed and MainPage stays.
            phone.Run("back");
            Assert.False(sheet.IsVisible);
            Assert.IsType<MainPage>(phone.CurrentPage);
            Assert.DoesNotContain("[back] not handled", Output.ToString());
            phone.Run("back");
            // The second back goes unhandled, which on a phone would leave the app.
            Assert.Contains("[back] not handled", Output.ToString());
        }

        [Fact]
        public void TheDonatePageLoadsItsVideoAndOpensTheDonationPages()
        {
            var phone = Start();
            var page = new DonatePage();
            var indicator = page.FindByName<ActivityIndicator>("defaultActivityIndicator");
            var runningWhileLoading = false;
            // The handler is attached before the push. Load raises Navigating and Navigated on
            // separate loop turns, so the indicator's state during Navigating is seen before
            // Navigated runs.
            page.FindByName<WebView>("website").Navigating += (s, e) => runningWhileLoading = indicator.IsRunning;
            phone.App.MainPage.Navigation.PushAsync(page);
            phone.Drain();
            Assert.True(runningWhileLoading);
            Assert.False(indicator.IsRunning);

            phone.Run("tap Donate through Mobile Money");
            phone.Run("tap Donate through PayPal");
            // The Browser imitation prints the launch options, with colours as lowercase #rrggbb.
            Assert.Contains("[browser] https://donate.example/mobilemoney.php mode=SystemPreferred title=Show toolbar=#02023e controls=#02023e", Output.ToString());
            Assert.Contains("[browser] https://donate.example/paypal.php mode=SystemPreferred title=Show toolbar=#02023e controls=#02023e", Output.ToString());
        }

        [Fact]
        public void ThePartnershipPageOpensThePartnerPages()
        {
            var phone = Start();
            phone.Run("tap Partner");
            phone.Run("tap Partnership");
            phone.Run("tap Partner through Mobile Money");
            phone.Run("tap Partner through PayPal");
            Assert.Contains("[browser] https://mobile.ministry-portal.example/mobilemoney.php mode=SystemPreferred title=Show toolbar=#02023e controls=#02023e", Output.ToString());
            Assert.Contains("[browser] https://mobile.ministry-portal.example/paypal.php mode=SystemPreferred title=Show toolbar=#02023e controls=#02023e", Output.ToString());
        }

        [Fact]
        public void TheMobileMoneyAndPayPalPagesShowLoadingUntilLoaded()
        {
            var phone = Start();
            foreach (var page in new ContentPage[] { new MobileMoneyPage(), new PayPalPage() })
            {
                var popup = page.FindByName<SfPopupLayout>("popupLayout");
                var loadingWhileNavigating = false;
                page.FindByName<FullScreenWebView>("webBrowser1").Navigating += (s, e) =>
                    loadingWhileNavigating = popup.Children.OfType<SfBusyIndicator>().Any();
                phone.App.MainPage.Navigation.PushAsync(page);
                phone.Drain();
                Assert.True(loadingWhileNavigating);
                Assert.Empty(popup.Children.OfType<SfBusyIndicator>());
            }
        }
    }
}
