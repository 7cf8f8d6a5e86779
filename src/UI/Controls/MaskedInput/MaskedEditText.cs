using System;
using System.Text;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace XamExCommon.Droid.UI.Controls.MaskedInput
{
    /// <summary>
    /// An EditText that keeps its text in the shape of Mask. Each Representation character of the
    /// mask is a slot for one typed character, shown as MaskFill while empty; every other mask
    /// character stands as it is. An edit is found by comparing the new text with the one shown,
    /// starting no later than the cursor:
    /// the typed characters in the span it replaced go, and those it brings (less the fill and
    /// the mask's own characters standing in their places) come in at that slot, so typing,
    /// deleting and setting Text all reshape the text, and what finds no slot is dropped. A new
    /// Mask, Representation or MaskFill reshapes the same typed characters. With an empty Mask
    /// the text stays as typed.
    /// </summary>
    public class MaskedEditText : EditText
    {
        private string mask = string.Empty;
        private char representation = '#';
        private char maskFill = '_';
        private string typed = string.Empty;
        private string shown = string.Empty;
        private bool reshaping;

        public MaskedEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TextChanged += OnTextChanged;
        }

        public string Mask
        {
            get { return mask; }
            set
            {
                mask = value ?? string.Empty;
                Reshape();
            }
        }

        public char Representation
        {
            get { return representation; }
            set
            {
                representation = value;
                Reshape();
            }
        }

        public char MaskFill
        {
            get { return maskFill; }
            set
            {
                maskFill = value;
                Reshape();
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            string text = Text ?? string.Empty;
            if (reshaping || text == shown)
            {
                return;
            }

            if (mask.Length == 0)
            {
                typed = shown = text;
                return;
            }

            int start = 0;
            while (start < shown.Length && start < text.Length && start < SelectionStart && shown[start] == text[start])
            {
                start++;
            }

            int end = 0;
            while (end < shown.Length - start && end < text.Length - start
                && shown[shown.Length - 1 - end] == text[text.Length - 1 - end])
            {
                end++;
            }

            var replaced = new Range { Start = start, End = shown.Length - end };
            var inserted = new StringBuilder();
            for (int i = start; i < text.Length - end; i++)
            {
                bool maskCharInPlace = i < mask.Length && mask[i] != representation && mask[i] == text[i];
                if (text[i] != maskFill && !maskCharInPlace)
                {
                    inserted.Append(text[i]);
                }
            }

            // The edit acts on what is shown: characters kept past the slots of a narrower mask go.
            typed = typed.Substring(0, Math.Min(typed.Length, SlotsBefore(mask.Length)));
            int first = Math.Min(typed.Length, SlotsBefore(replaced.Start));
            int last = Math.Min(typed.Length, SlotsBefore(replaced.End));
            typed = typed.Remove(first, last - first).Insert(first, inserted.ToString());
            typed = typed.Substring(0, Math.Min(typed.Length, SlotsBefore(mask.Length)));
            Reshape();
        }

        private int SlotsBefore(int position)
        {
            int slots = 0;
            for (int i = 0; i < position && i < mask.Length; i++)
            {
                if (mask[i] == representation)
                {
                    slots++;
                }
            }
            return slots;
        }

        /// <summary>
        /// Puts the typed characters into the slots in order, shows none of those that find no
        /// slot and leaves the cursor after the last filled slot.
        /// </summary>
        private void Reshape()
        {
            var filled = new Range();
            if (mask.Length == 0)
            {
                shown = typed;
                filled.End = typed.Length;
            }
            else
            {
                var text = new StringBuilder();
                int next = 0;
                for (int i = 0; i < mask.Length; i++)
                {
                    if (mask[i] != representation)
                    {
                        text.Append(mask[i]);
                    }
                    else if (next < typed.Length)
                    {
                        filled.Start = filled.Start < 0 ? i : filled.Start;
                        filled.End = i + 1;
                        text.Append(typed[next++]);
                    }
                    else
                    {
                        text.Append(maskFill);
                    }
                }
                shown = next == 0 ? string.Empty : text.ToString();
            }

            if (Text != shown)
            {
                reshaping = true;
                Text = shown;
                reshaping = false;
            }
            SetSelection(Math.Max(filled.End, 0));
        }
    }
}
