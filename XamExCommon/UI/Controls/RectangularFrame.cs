using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A frame whose background on Android is the app's drawable of the given name.
    /// </summary>
    public class RectangularFrame : ContentView
    {
        public static readonly BindableProperty AndroidBackgroundResourceNameProperty = BindableProperty.Create(
            nameof(AndroidBackgroundResourceName), typeof(string), typeof(RectangularFrame));

        public string AndroidBackgroundResourceName
        {
            get { return (string)GetValue(AndroidBackgroundResourceNameProperty); }
            set { SetValue(AndroidBackgroundResourceNameProperty, value); }
        }
    }
}
