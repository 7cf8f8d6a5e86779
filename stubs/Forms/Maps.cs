// Stand-in for Xamarin.Forms.Maps and Xamarin.Forms.Maps.Android (the map element, its pins and
// positions, and the Android map renderer): plain, keeps what is set, no drawing.
using Android.Content;
using Android.Gms.Maps;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Pin : Element
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
    }

    public class Map : View
    {
    }
}

namespace Xamarin.Forms.Maps.Android
{
    // The map becomes ready through GetMapAsync; NativeMap is set before OnMapReady runs.
    public class MapRenderer(Context context) : ViewRenderer<Map, MapView>(context), IOnMapReadyCallback
    {
        protected GoogleMap NativeMap { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.GetMapAsync(this);
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            OnMapReady(map);
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
        }
    }
}
