using System;
using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A Material text field that keeps its text in the shape of Mask: each Representation
    /// character of the mask is a slot for one typed character, shown as MaskFill while empty.
    /// OnMaskChanged tells that the mask, its representation or its fill changed.
    /// </summary>
    public class MdAndroidMaskedInput : MdAndroidInput
    {
        public static readonly BindableProperty MaskProperty = BindableProperty.Create(
            nameof(Mask), typeof(string), typeof(MdAndroidMaskedInput), string.Empty, propertyChanged: RaiseMaskChanged);

        public static readonly BindableProperty RepresentationProperty = BindableProperty.Create(
            nameof(Representation), typeof(char), typeof(MdAndroidMaskedInput), '#', propertyChanged: RaiseMaskChanged);

        public static readonly BindableProperty MaskFillProperty = BindableProperty.Create(
            nameof(MaskFill), typeof(char), typeof(MdAndroidMaskedInput), '_', propertyChanged: RaiseMaskChanged);

        public event EventHandler OnMaskChanged;

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public char Representation
        {
            get { return (char)GetValue(RepresentationProperty); }
            set { SetValue(RepresentationProperty, value); }
        }

        public char MaskFill
        {
            get { return (char)GetValue(MaskFillProperty); }
            set { SetValue(MaskFillProperty, value); }
        }

        private static void RaiseMaskChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var input = (MdAndroidMaskedInput)bindable;
            input.OnMaskChanged?.Invoke(input, EventArgs.Empty);
        }
    }
}
