/*
 * A WebView subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace QuaveRen
{
    public class FullScreenWebView : WebView
    {
    }
}
