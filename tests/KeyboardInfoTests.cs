/*
 * Checks that KeyboardInfo.GetKeyString turns a Windows Forms key code and a sided flag into its
 * hotkey text; with the flag at 1, left and right modifiers get Left_ and Right_ prefixes.
 */
using System.Windows.Forms;
using KeyboardCodeProcess;
using Xunit;

namespace GalvoZa.Tests
{
    /// <summary>
    /// The hotkey texts ProfileControl records and matches profiles by.
    /// </summary>
    public class KeyboardInfoTests
    {
        private readonly KeyboardInfo info = new KeyboardInfo();

        [Theory]
        [InlineData(Keys.LControlKey, 0, "Ctrl")]
        [InlineData(Keys.LShiftKey, 1, "Left_Shift")]
        [InlineData(Keys.RControlKey, 1, "Right_Ctrl")]
        [InlineData(Keys.A, 0, "A")]
        [InlineData(Keys.D1, 0, "1")]
        [InlineData(Keys.NumPad7, 0, "Num7")]
        public void KeyTexts(Keys key, int sided, string text)
        {
            // The Keys value is cast to uint because GetKeyString takes the raw key code.
            Assert.Equal(text, info.GetKeyString((uint)key, sided));
        }
    }
}
