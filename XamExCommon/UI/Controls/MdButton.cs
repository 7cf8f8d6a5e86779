using Xamarin.Forms;

namespace XamExCommon.UI.Controls
{
    /// <summary>
    /// A Material button whose text is cut where Ellipsize says when it does not fit on one line.
    /// </summary>
    public class MdButton : Button
    {
        public enum TruncateAt
        {
            None,
            Start,
            Middle,
            End,
            Marquee
        }

        public static readonly BindableProperty EllipsizeProperty = BindableProperty.Create(
            nameof(Ellipsize), typeof(TruncateAt), typeof(MdButton), TruncateAt.None);

        public TruncateAt Ellipsize
        {
            get { return (TruncateAt)GetValue(EllipsizeProperty); }
            set { SetValue(EllipsizeProperty, value); }
        }
    }
}
