using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A pin with the name of the app's drawable that marks it.
    /// </summary>
    public class CustomPin
    {
        public Pin Pin { get; set; }
        public string ImageName { get; set; }
    }

    /// <summary>
    /// A map showing custom pins; a new list replaces the pins shown.
    /// </summary>
    public class MapWithCustomPins : Map
    {
        public static readonly BindableProperty CustomPinsProperty = BindableProperty.Create(
            nameof(CustomPins), typeof(List<CustomPin>), typeof(MapWithCustomPins));

        public List<CustomPin> CustomPins
        {
            get { return (List<CustomPin>)GetValue(CustomPinsProperty); }
            set { SetValue(CustomPinsProperty, value); }
        }
    }
}
