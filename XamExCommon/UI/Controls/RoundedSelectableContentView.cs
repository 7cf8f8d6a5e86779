using System;
using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A rounded content view that can be tapped while Enabled.
    /// </summary>
    public class RoundedSelectableContentView : RoundedContentView
    {
        public static readonly BindableProperty EnabledProperty = BindableProperty.Create(
            nameof(Enabled), typeof(bool), typeof(RoundedSelectableContentView), true);

        public event EventHandler Clicked;

        public bool Enabled
        {
            get { return (bool)GetValue(EnabledProperty); }
            set { SetValue(EnabledProperty, value); }
        }

        public void OnItemTappedOnce()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
