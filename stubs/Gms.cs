// Stand-in for Google Play services maps (Xamarin.GooglePlayServices.Maps): plain, keeps what is
// set, no drawing. A map view's map is ready at once; the map keeps the markers added to it.
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Widget;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context)
        {
        }

        // Stand-in: the map that GetMapAsync hands out.
        public GoogleMap Map { get; } = new GoogleMap();

        public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(Map);
    }

    public sealed class GoogleMap
    {
        private readonly List<Marker> markers = new List<Marker>();

        // Stand-in: the markers on the map.
        public IReadOnlyList<Marker> Markers => markers;

        public void Clear() => markers.Clear();

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker { Position = options.Position, Title = options.Title, Snippet = options.Snippet, Icon = options.Icon };
            markers.Add(marker);
            return marker;
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public sealed class BitmapDescriptor
    {
        // Stand-in: the drawable resource of the image.
        public int ResourceId { get; internal set; }
    }

    public sealed class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor { ResourceId = resourceId };
    }

    public sealed class MarkerOptions
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng) => Set(() => Position = latlng);

        public MarkerOptions SetTitle(string title) => Set(() => Title = title);

        public MarkerOptions SetSnippet(string snippet) => Set(() => Snippet = snippet);

        public MarkerOptions SetIcon(BitmapDescriptor iconDescriptor) => Set(() => Icon = iconDescriptor);

        private MarkerOptions Set(System.Action set)
        {
            set();
            return this;
        }
    }

    public sealed class Marker
    {
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }

        // Stand-in: the icon it was added with.
        public BitmapDescriptor Icon { get; internal set; }
    }
}
