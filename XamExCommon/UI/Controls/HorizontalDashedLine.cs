using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A dashed line whose look on Android is the app's drawable of the given name.
    /// </summary>
    public class HorizontalDashedLine : View
    {
        public static readonly BindableProperty AndroidBackgroundResourceNameProperty = BindableProperty.Create(
            nameof(AndroidBackgroundResourceName), typeof(string), typeof(HorizontalDashedLine));

        public string AndroidBackgroundResourceName
        {
            get { return (string)GetValue(AndroidBackgroundResourceNameProperty); }
            set { SetValue(AndroidBackgroundResourceNameProperty, value); }
        }
    }
}
