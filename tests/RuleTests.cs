/*
 * Drives the app on a simulated phone against a test server fixture, checking its rules: a form
 * refuses to send while empty, with a bad email, offline or with a blank field, and posts nothing
 * throughout. Other tests cover email validation, the return values of Web.GetPost, and the
 * portrait layout sizes with sheet snapping.
 */
using Xamarin.Essentials;
using Xunit;

namespace QuaveRen.Tests
{
    public class RuleTests : AppTest
    {
        public RuleTests(ServerFixture server) : base(server)
        {
        }

        [Theory]
        [InlineData("ContactUsView", "Send", "txtphone")]
        [InlineData("ConferenceView", "Register", "txtcountry")]
        public void AFormThatCantBeSentPostsNothing(string form, string send, string lastField)
        {
            var phone = Start();
            // Only the contact form is reached by this extra tap before sending.
            if (form == "ContactUsView")
                phone.Run("tap Drop us a Line");
            // Taken before any send so the final check proves that no failed attempt reached the
            // server.
            var sent = Server.Forms().Length;

            phone.Run($"tap {send}");
            Assert.Contains("[alert] Error: Please first fill in the form", Output.ToString());

            // The email "ann@" lacks a domain, so this send must stop at the email check.
            Fill(phone, form, ("txtfname", "Ann"), ("txtlname", "Okello"), ("txtemail", "ann@"), ("txtcountry", "Uganda"));
            if (form == "ContactUsView")
                Fill(phone, form, ("txtphone", "0700000003"), ("txtmsg", "Hi"));
            phone.Run($"tap {send}");
            Assert.Contains("[alert] Invalid Email Address:", Output.ToString());

            Fill(phone, form, ("txtemail", "ann@example.org"));
            // Sends once with the device offline, then restores access so the next send fails only
            // because the server is unreachable.
            Connectivity.NetworkAccess = NetworkAccess.None;
            phone.Run($"tap {send}");
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            WhileUnreachable(() => { phone.Run($"tap {send}"); return true; });
            // Splitting on the alert gives one more piece than it has matches, so two pieces less
            // one means both offline cases raised "No Internet".
            Assert.Equal(2, Output.ToString().Split("[alert] No Internet:").Length - 1);
            Assert.DoesNotContain("Thankyou", Output.ToString());

            // A single space in the form's last field must still count as incomplete.
            Fill(phone, form, (lastField, " "));
            phone.Run($"tap {send}");
            Assert.Contains("[alert] Incomplete fields:", Output.ToString());
            Assert.Equal(sent, Server.Forms().Length);
        }

        [Theory]
        [InlineData("ann@example.org", true)]
        [InlineData("ann@bücher.example", true)]
        [InlineData("ann@example", false)]
        [InlineData("ann@exam..ple.org", false)]
        [InlineData(" ", false)]
        public void IsValidEmailAcceptsOnlyWholeAddresses(string email, bool valid)
        {
            Assert.Equal(valid, App.IsValidEmail(email));
        }

        [Fact]
        public void GetPostAnswersEmptyForOddArgumentsAndNullWhenUnreachable()
        {
            var sent = Server.Forms().Length;
            // "fname" has no value, giving an odd argument count; this returns empty and posts
            // nothing.
            Assert.Equal("", Web.GetPost("http://www.mobile.streamhost.example/arktvapp.php", "feedback", "yes", "fname"));
            Assert.Equal(sent, Server.Forms().Length);
            Assert.Equal("9000", Web.GetPost("http://www.mobile.streamhost.example/appversion.php", "platform", "android", "appname", "quaveren"));
            Assert.Null(WhileUnreachable(() => Web.GetPost("http://www.mobile.streamhost.example/appversion.php", "platform", "android")));
        }

        [Fact]
        public void PortraitSizesFollowTheScreenAndTheSheetSnapsToTheNearestState()
        {
            var phone = Start();
            var model = new PortraitViewModel();
            Assert.Equal(new[] { 240.0, 280.0, 280.0, 400.0, 400.0, 106.0, 58.0, 17.0, 300.0, 60.0, 76.0, 14.0 },
                new[] { model.BannerHeight, model.ButtonsViewHeight, model.WebViewHeight, model.WebViewWidth, model.OverallWidth, model.ButtonWidth, model.ButtonImageWidth,
                    model.ButtonFont, model.DonatePopUpWidth, model.BannerPadding, model.CardsWidth, model.CardsFont });

            var view = (MainScreenView_Portrait)((MainPage)phone.CurrentPage).Content;
            // Offsets of -500, -1000 and -200 snap to lock states 400, 680 and 0.
            Assert.Equal(400, view.getClosestLockState(-500));
            Assert.Equal(680, view.getClosestLockState(-1000));
            Assert.Equal(0, view.getClosestLockState(-200));
        }
    }
}
