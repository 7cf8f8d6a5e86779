/*
 * Measures the pixel width of a string in the default typeface with the given font attributes,
 * applying fontSize as the paint's pixel text size.
 */
using Android.Graphics;
using System;
using XamExCommon.Contracts;

namespace XamExCommon.Droid.Infrastructure
{
    public class TextWidthCalculator : ITextWidthCalculator
    {
        public int Calculate(string text, int fontSize, Xamarin.Forms.FontAttributes attribute)
        {
            Paint paint = new Paint();
            string customFontType = null;

            Typeface font = Typeface.Create(customFontType, (TypefaceStyle)attribute);
            paint.SetTypeface(font);
            paint.TextSize = fontSize;

            int measuredWidth = (int)Math.Ceiling(paint.MeasureText(text));

            // The width is rounded up, then padded by one pixel: a measured 42.3 becomes 43, then
            // 44.
            return measuredWidth + 1;       // We had to add 1 pixel to preserve text visibility.
        }
    }
}
