using System.ComponentModel;
using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A content view with rounded corners, a fill, a border and an elevation; BordersUpdated tells
    /// that the border changed.
    /// </summary>
    public class RoundedContentView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(float), typeof(RoundedContentView), 0f);

        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(
            nameof(FillColor), typeof(Color), typeof(RoundedContentView), Color.Transparent);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
            nameof(BorderColor), typeof(Color), typeof(RoundedContentView), Color.Transparent, propertyChanged: OnBorderChanged);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(
            nameof(BorderWidth), typeof(float), typeof(RoundedContentView), 0f, propertyChanged: OnBorderChanged);

        public static readonly BindableProperty ElevationProperty = BindableProperty.Create(
            nameof(Elevation), typeof(float), typeof(RoundedContentView), 0f);

        public event PropertyChangedEventHandler BordersUpdated;

        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public float BorderWidth
        {
            get { return (float)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public float Elevation
        {
            get { return (float)GetValue(ElevationProperty); }
            set { SetValue(ElevationProperty, value); }
        }

        private static void OnBorderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (RoundedContentView)bindable;
            view.BordersUpdated?.Invoke(view, new PropertyChangedEventArgs("Borders"));
        }
    }
}
