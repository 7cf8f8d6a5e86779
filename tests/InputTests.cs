/*
 * Renders the plain and masked material inputs and checks that the text field follows the element
 * both ways: hint, error, text, enabled state, focus, tint colours, keyboard type and the mask.
 * Each test sets element properties, renders through Render, then changes properties or types into
 * the EditText the TextInputLayout holds, and reads both sides back. The masked tests trace how
 * characters fill the mask's slots and where the cursor lands.
 */
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using XamExCommon.Droid.UI.Controls.MaskedInput;
using XamExCommon.UI.Controls;
using XamlExCommon.Droid.UI.Controls;
using ARes = Android.Resource;

namespace XamExCommon.Droid.Tests
{
    public class InputTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FieldShowsAndFollowsItsElement(bool masked)
        {
            // The masked input is a kind of MdAndroidInput, so one body covers both.
            MdAndroidInput input = masked ? new MdAndroidMaskedInput() : new MdAndroidInput();
            input.Hint = "Name";
            input.ErrorText = "Required";
            input.Text = "Ann";
            input.IsEnabled = false;
            // Only the activated colour is set here; the normal colour is left unset.
            input.ColorControllActivated = Color.Blue;
            TextInputLayout layout = Render(input);
            EditText field = layout.EditText;
            var tint = field.BackgroundTintList;

            Assert.Equal(("Name", "Required", "Ann", false), (layout.Hint, layout.Error, field.Text, field.Enabled));
            // The focused state takes the activated colour, and the default state shows gray while
            // no normal colour is set.
            Assert.Equal((Argb(Color.Blue), Argb(Color.Gray)), (tint.GetColorForState(new[] { ARes.Attribute.StateFocused }, 0), tint.DefaultColor));

            input.Hint = "Full name";
            input.ErrorText = "Too short";
            input.IsEnabled = true;
            input.ColorControllNormal = Color.Green;
            input.ColorControllActivated = Color.Red;
            // Text typed into the native field reaches the element.
            field.Text = "Anna";
            Assert.Equal("Anna", input.Text);
            input.Text = "Bob";
            field.RequestFocus();
            // The tint list is read again after the colour changes.
            tint = field.BackgroundTintList;

            Assert.Equal(("Full name", "Too short", "Bob", true, true), (layout.Hint, layout.Error, field.Text, field.Enabled, input.IsFocused));
            // Both colours follow their properties once the normal colour is set.
            Assert.Equal((Argb(Color.Red), Argb(Color.Green)), (tint.GetColorForState(new[] { ARes.Attribute.StateFocused }, 0), tint.DefaultColor));
            field.ClearFocus();
            Assert.False(input.IsFocused);
        }

        [Fact]
        public void KeyboardAndIsPasswordSetTheInputTypeAndDefaultRestoresTheFirst()
        {
            var input = new MdAndroidInput { Keyboard = Keyboard.Telephone };
            EditText field = Render(input).EditText;
            Assert.Equal(InputTypes.ClassPhone, field.InputType);

            input.Keyboard = Keyboard.Default;
            Assert.Equal(InputTypes.ClassText, field.InputType);
            input.IsPassword = true;
            // The password flag is added to the text class of the default keyboard.
            Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationPassword, field.InputType);
            input.IsPassword = false;
            // With the password flag cleared, the numeric keyboard gives the number class alone.
            input.Keyboard = Keyboard.Numeric;
            Assert.Equal(InputTypes.ClassNumber, field.InputType);
            input.Keyboard = Keyboard.Email;
            Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationEmailAddress, field.InputType);
            input.Keyboard = Keyboard.Chat;
            // The chat keyboard also makes a five-line field that starts at the top.
            Assert.Equal((InputTypes.ClassText | InputTypes.TextFlagCapSentences | InputTypes.TextFlagMultiLine, GravityFlags.Top, 5, 5),
                (field.InputType, field.Gravity, field.MinLines, field.MaxLines));
            input.Keyboard = Keyboard.Default;
            // Back on the default, the type is plain text again; gravity and line counts are not
            // checked here.
            Assert.Equal(InputTypes.ClassText, field.InputType);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ErrorIsExampleShowsTheErrorAsHelperTextInErrorColor(bool masked)
        {
            MdAndroidInput input = masked ? new MdAndroidMaskedInput() : new MdAndroidInput();
            input.ErrorIsExample = true;
            input.ErrorColor = Color.Blue;
            input.ErrorText = "e.g. Ann";
            TextInputLayout layout = Render(input);
            // The layout's error stays null: the text goes to the helper line, coloured with the
            // error colour.
            Assert.Equal((null, "e.g. Ann", Argb(Color.Blue)), (layout.Error, layout.HelperText, layout.HelperTextColor?.DefaultColor));

            input.ErrorColor = Color.Green;
            input.ErrorText = "e.g. Bob";
            // Later changes of colour and text follow into the helper line.
            Assert.Equal((null, "e.g. Bob", Argb(Color.Green)), (layout.Error, layout.HelperText, layout.HelperTextColor?.DefaultColor));
        }

        [Fact]
        public void TypedAndSetTextFillTheSlotsOfMaskInOrder()
        {
            // The mask has ten # slots and the text has eleven digits: the first ten fill them,
            // the 8 is dropped, and the result is 18 characters long with the cursor at its end.
            var input = new MdAndroidMaskedInput { Mask = "+7 (###) ###-##-##", Text = "91612345678" };
            EditText field = Render(input).EditText;
            // The element's Text holds the formatted text, literals included, not the raw digits.
            Assert.Equal(("+7 (916) 123-45-67", "+7 (916) 123-45-67", 18), (field.Text, input.Text, field.SelectionStart));

            input.Text = "";
            foreach (char typed in "9162")
            {
                // Each keystroke inserts at the cursor, and the control refits the text to the
                // mask.
                field.Text = field.Text.Insert(field.SelectionStart, typed.ToString());
            }
            // Removing the character before the cursor takes back the 2; the cursor then stands at
            // 7, right after the 6 and before the literal ') '.
            field.Text = field.Text.Remove(field.SelectionStart - 1, 1);
            Assert.Equal(("+7 (916) ___-__-__", "+7 (916) ___-__-__", 7), (field.Text, input.Text, field.SelectionStart));

            input.Mask = "#### #### #### ####";
            input.Text = "";
            // The typed space falls on the mask's literal space and adds nothing, so six digits
            // fill six slots and the cursor ends at 7.
            foreach (char typed in "4111 11")
            {
                field.Text = field.Text.Insert(field.SelectionStart, typed.ToString());
            }
            Assert.Equal(("4111 11__ ____ ____", 7), (field.Text, field.SelectionStart));
        }

        [Fact]
        public void ChangeOfMaskRepresentationOrMaskFillReshapesTheText()
        {
            // Ten digits for ten slots give +7 (916) 123-45-67.
            var input = new MdAndroidMaskedInput { Mask = "+7 (###) ###-##-##", Text = "9161234567" };
            EditText field = Render(input).EditText;

            input.Mask = "##-##";
            // The new mask keeps the first four slot characters, 9161, in its four slots.
            Assert.Equal(("91-61", "91-61"), (field.Text, input.Text));
            // Clears the last slot, leaving 91-6 and one empty slot.
            field.Text = field.Text.Remove(field.SelectionStart - 1, 1);
            input.MaskFill = '.';
            // Empty slots now show the new fill character.
            Assert.Equal(("91-6.", "91-6."), (field.Text, input.Text));
            input.Mask = "**/**";
            input.Representation = '*';
            // With * as the slot marker, the new mask's four slots take the same characters; the
            // mask is set before the marker, so only this final state is checked.
            Assert.Equal(("91/6.", "91/6."), (field.Text, input.Text));
            input.Mask = "";
            // With no mask, text passes unchanged, letters included.
            field.Text = "916a";
            Assert.Equal(("916a", "916a"), (field.Text, input.Text));
            input.Mask = "**-**";
            // Setting a mask again refits the text, and the * slots take the letter too.
            Assert.Equal(("91-6a", "91-6a"), (field.Text, input.Text));
        }

        private static TextInputLayout Render(MdAndroidInput input)
        {
            var renderer = Platform.CreateRendererWithContext(input, TestDevice.Activity);
            // Either renderer kind exposes the TextInputLayout as Control; anything that is not
            // the plain renderer is cast to the masked one.
            return renderer is MdAndroidInputRenderer plain ? plain.Control : ((MdAndroidMaskedInputRenderer)renderer).Control;
        }

        private static int Argb(Color color)
        {
            // A signed ARGB int, the form Android colour lists return.
            return color.ToAndroid().ToArgb();
        }
    }
}
