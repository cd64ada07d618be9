// Stand-in for Syncfusion's SfButton (Syncfusion.Buttons.XForms, a paid control suite that is not
// served): a plain Xamarin.Forms Button gives the text, colours, font and Clicked that the pages use.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : Button
    {
    }
}
