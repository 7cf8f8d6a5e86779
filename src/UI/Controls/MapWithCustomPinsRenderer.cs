/*
 * Draws a Google Maps marker with a custom icon for every entry in the shared map element's custom
 * pin list. The native map only exists after GetMapAsync calls back, so the shouldUpdatePins flag
 * holds a pending redraw. It is raised when the element has pins, or when the list changes before
 * the map is ready, and it is cleared after each redraw. OnMapReady and a later VisibleRegion
 * change both act on a pending flag. Subclasses supply the drawable resource id for each pin's
 * image name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using XamExCommon.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using MapRenderer = Xamarin.Forms.Maps.Android.MapRenderer;

namespace XamExCommon.Droid.UI.Controls
{
    /**
     * https://github.com/codepath/android_guides/wiki/Google-Maps-API-v2-Guide
     */
    public abstract class MapWithCustomPinsRenderer : MapRenderer, IOnMapReadyCallback
    {
        /**
         * Fix a bug where we major problems trying to update the pins in the OnElementChanged method
         * https://forums.xamarin.com/discussion/comment/266183/#Comment_266183
         */
        private bool shouldUpdatePins;

        public MapWithCustomPinsRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Maps a pin's image name to the drawable resource id used as its marker icon.
        /// </summary>
        protected abstract int GetPinDrawableResource(string resourceName);

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The cast throws if the element is not a MapWithCustomPins.
                var myMap = (MapWithCustomPins) e.NewElement;
                shouldUpdatePins = myMap.CustomPins != null;
                // This renderer is the callback, so OnMapReady runs once the native map is
                // available.
                Control.GetMapAsync(this);
            }
        }

        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);

            if (shouldUpdatePins)
            {
                updatePins();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals("CustomPins"))
            {
                if (NativeMap != null)
                {
                    updatePins();
                }
                else
                {
                    // There is no native map yet, so the redraw waits until the map is ready or
                    // the visible region changes.
                    shouldUpdatePins = true;
                }
            } else if (e.PropertyName.Equals("VisibleRegion")) {
                if (shouldUpdatePins) {
                    updatePins();
                }
            }
        }

        /// <summary>
        /// Requires NativeMap to be set. It rebuilds from scratch rather than diffing, so a list of
        /// three pins after five leaves three markers.
        /// </summary>
        protected void updatePins()
        {
            //Clear all overlays
            NativeMap.Clear();

            List<CustomPin> crunchyrollPins = ((MapWithCustomPins) this.Element).CustomPins;
            if (crunchyrollPins != null)
            {
                foreach (CustomPin pin in crunchyrollPins)
                {
                    MarkerOptions marker = new MarkerOptions();
                    marker.SetPosition(new LatLng(pin.Pin.Position.Latitude, pin.Pin.Position.Longitude));
                    marker.SetTitle(pin.Pin.Label);
                    marker.SetSnippet(pin.Pin.Address);
                    // Title and snippet appear in the marker's info window, and the icon comes
                    // from the subclass's resource.
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(GetPinDrawableResource(pin.ImageName)));
                    NativeMap.AddMarker(marker);
                }
            }

            // Cleared even when the list was null, so nothing is pending afterwards.
            shouldUpdatePins = false;
        }
    }
}
