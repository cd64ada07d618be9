/*
 * Handles the contact form. When submit is pressed, it requires all six fields to hold text and
 * the email to pass App.IsValidEmail, then posts them with a "feedback" flag to the address the
 * conference form also uses. Results appear as alerts on MainPage.mainPage.
 */
using System;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaveRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsView : ContentView
    {
        public ContactUsView()
        {
            InitializeComponent();
        }


        private void btnsubmit_Clicked(object sender, EventArgs e)
        {
            try {
                // Phone and message are required too. Whitespace-only entries count as empty, and
                // a null Text throws and shows the outer "Error" alert instead of "Incomplete
                // fields".
                if (txtfname.Text.Trim().Length > 0 && txtlname.Text.Trim().Length > 0 && txtemail.Text.Trim().Length > 0 && txtcountry.Text.Trim().Length > 0 && txtphone.Text.Trim().Length > 0 && txtmsg.Text.Trim().Length > 0) {
                    if (App.IsValidEmail(txtemail.Text) == true) {
                        // Connectivity is checked only after validation, so bad input is reported
                        // even when offline.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet) {
                            try {
                                // The array holds seven name and value pairs; a null reply becomes
                                // a WebException so it shows the same "No Internet" alert as a
                                // network failure.
                                _ = Web.GetPost("http://www.mobile.streamhost.example/arktvapp.php",
                                  new string[14] { "feedback", "yes", "fname", txtfname.Text,"lname",txtlname.Text,"country",txtcountry.Text,"emailaddress",txtemail.Text,"phone",txtphone.Text, "msg", txtmsg.Text}) ?? throw new WebException();

                                MainPage.mainPage.DisplayAlert("Send", "Thankyou for your Feedback. We will get back to you Shortly.", "OK");

                            } catch (Exception) {
                                MainPage.mainPage.DisplayAlert("No Internet", "Sorry you do not have an active internet connection. Check and try again.", "OK");
                            }
                        } else {
                            MainPage.mainPage.DisplayAlert("No Internet", "Sorry you do not have an active internet connection. Check and try again.", "OK");
                        }
                    } else {
                        MainPage.mainPage.DisplayAlert("Invalid Email Address", "Enter a valid email address. If you donot have one, first create it and continue.", "OK");
                    }
                } else {
                    MainPage.mainPage.DisplayAlert("Incomplete fields", "We need all information filled in the form for better service delivery.", "OK");
                }
            } catch (Exception) {
                MainPage.mainPage.DisplayAlert("Error", "Please first fill in the form before proceeding.", "OK");
            }
        }
    }
}
