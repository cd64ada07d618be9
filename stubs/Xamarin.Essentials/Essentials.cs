// Stand-in for the phone's side of Xamarin.Essentials (the Android/iOS builds, which can't be had
// here; the served netstandard build throws for every device call). Only what the app calls. What
// the phone would open (browser, launcher, share sheet) is written as one line on standard output.
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public struct DisplayInfo
    {
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo();
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        // The host (the phone) sets this from its network state.
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[launcher] {uri}");
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public enum BrowserTitleMode
    {
        Show
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
        public Color PreferredToolbarColor { get; set; }
        public Color PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"[browser] {uri} mode={options.LaunchMode} title={options.TitleMode} toolbar={Hex(options.PreferredToolbarColor)} controls={Hex(options.PreferredControlColor)}");
            return Task.CompletedTask;
        }

        static string Hex(Color c) => $"#{c.R:X2}{c.G:X2}{c.B:X2}".ToLowerInvariant();
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[share] {request.Title}: {request.Text}");
            return Task.CompletedTask;
        }
    }
}
