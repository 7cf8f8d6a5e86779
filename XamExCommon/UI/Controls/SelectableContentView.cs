using System;
using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A content view that can be tapped.
    /// </summary>
    public class SelectableContentView : ContentView
    {
        public event EventHandler Clicked;

        public void OnItemTappedOnce()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
