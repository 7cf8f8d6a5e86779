/*
 * Holds a start and end position, both -1 until a caller sets them.
 */
namespace XamExCommon.Droid.UI.Controls.MaskedInput
{
    internal class Range
    {
        internal Range()
        {
            Start = -1;
            End = -1;
        }

        public int Start { get; set; }
        public int End { get; set; }
    }
}
