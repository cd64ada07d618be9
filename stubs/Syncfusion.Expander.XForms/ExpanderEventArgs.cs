// Stand-in for the event arguments of Syncfusion's expander (Syncfusion.Expander.XForms, a paid
// control suite that is not served), which the portrait view's expander handlers name.
using System;

namespace Syncfusion.XForms.Expander
{
    public class ExpandingAndCollapsingEventArgs : EventArgs
    {
    }

    public class ExpandedAndCollapsedEventArgs : EventArgs
    {
    }
}
