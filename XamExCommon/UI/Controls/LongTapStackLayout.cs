using System;
using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A stack layout that tells when it is pressed long.
    /// </summary>
    public class LongTapStackLayout : StackLayout
    {
        public event EventHandler LongPressDetected;

        public void OnLongPressDetected()
        {
            LongPressDetected?.Invoke(this, EventArgs.Empty);
        }
    }
}
