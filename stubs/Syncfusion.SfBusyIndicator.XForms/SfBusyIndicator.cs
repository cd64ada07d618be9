// Stand-in for Syncfusion's SfBusyIndicator (Syncfusion.SfBusyIndicator.XForms, a paid control
// suite that is not served): a view that shows its title while it is on screen. AnimationType
// takes an animation's name or its number, as the pages' XAML gives it.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes
    {
        CircularMaterial
    }

    public class SfBusyIndicator : View
    {
        public string Title { get; set; }
        [TypeConverter(typeof(AnimationTypesConverter))]
        public AnimationTypes AnimationType { get; set; }
        public double ViewBoxHeight { get; set; }
        public double ViewBoxWidth { get; set; }
        public Color TextColor { get; set; }
    }

    public class AnimationTypesConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return Enum.Parse(typeof(AnimationTypes), value);
        }
    }
}
