using XamExCommon.UI.Controls;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Content;
using Android.Graphics.Drawables;
namespace XamExCommon.Droid.UI.Controls
{
    /// <summary>
    /// To use a Dashed line on android just set:
    /// a.) Create XML file for a line in the Resources/drawable folder of the Droid project
    ///
    /// VecrtorDrawable Description: https://developer.android.com/guide/topics/graphics/vector-drawable-resources#TemplateDescription
    /// 
    /// Example (DashedLineDark.xml):
    /// <?xml version="1.0" encoding="utf-8"?> 
    ///<shape xmlns:android="http://schemas.android.com/apk/res/android" android:shape="line">
    ///  <stroke android:color="#414141" android:width="1dp" android:dashGap="6dp" android:dashWidth="6dp" />
    ///</shape>
    /// 
    /// b.) In XAML
    /// XamExCommon.UI.Controls:HorizontalDashedLine AndroidBackgroundResourceName="DashedLineDark">
    /// XamExCommon.UI.Controls:HorizontalDashedLine.IsVisible>
    /// on:Android IsVisible="true"/>
    /// </XamExCommon.UI.Controls:HorizontalDashedLine.IsVisible>
    ///</XamExCommon.UI.Controls:HorizontalDashedLine>
    /// 
    /// </summary>
    public abstract class HorizontalDashedLineRenderer : VisualElementRenderer<HorizontalDashedLine>
    {
        protected abstract Drawable GetDashedLineBackgroundDrawable(string resourceName);

        public HorizontalDashedLineRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<HorizontalDashedLine> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                this.Background = GetDashedLineBackgroundDrawable(e.NewElement.AndroidBackgroundResourceName);
                this.SetLayerType(Android.Views.LayerType.Software, null);
            }
        }
    }
}
