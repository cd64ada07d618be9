// Stand-in for Syncfusion's SfPopupLayout and PopupView (Syncfusion.SfPopupLayout.XForms, a paid
// control suite that is not served). Show lays the view made from PopupView.ContentTemplate over
// the layout's Content, centred; Dismiss takes it away. The popup has no header, footer or close
// button of its own.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    [ContentProperty(nameof(Content))]
    public class SfPopupLayout : Grid
    {
        View content;
        View popup;

        public View Content
        {
            get => content;
            set
            {
                if (content != null)
                    Children.Remove(content);
                content = value;
                if (value != null)
                    Children.Insert(0, value);
            }
        }

        public PopupView PopupView { get; set; } = new PopupView();

        public void Show(bool atTouchPoint)
        {
            if (popup != null || PopupView.ContentTemplate == null)
                return;
            popup = (View)PopupView.ContentTemplate.CreateContent();
            popup.HorizontalOptions = LayoutOptions.Center;
            popup.VerticalOptions = LayoutOptions.Center;
            Children.Add(popup);
        }

        public void Dismiss()
        {
            if (popup == null)
                return;
            Children.Remove(popup);
            popup = null;
        }
    }

    public class PopupView
    {
        public DataTemplate ContentTemplate { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; }
    }
}
