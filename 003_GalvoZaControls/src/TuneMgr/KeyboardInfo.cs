/*
 * Turns a virtual-key code into the label shown for a hotkey. Generic modifier codes give the bare
 * name, and sided ones add Left_ or Right_ only when sided is non-zero. Digit-row and numeric-pad
 * keys get short forms, and every other code falls back to its Keys name.
 */
using System.Windows.Forms;

namespace KeyboardCodeProcess
{
    public class KeyboardInfo
    {
        /// <summary>
        /// The text shown for a virtual-key code: "Ctrl", "Alt", "Shift", "Win", "A", "1", "F5",
        /// "Num1", ... With sided non-zero the modifiers keep their side ("Left_Ctrl").
        /// </summary>
        public string GetKeyString(uint keyValue, int sided)
        {
            Keys key = (Keys)keyValue;
            switch (key)
            {
                case Keys.ControlKey:
                    return "Ctrl";
                case Keys.Menu:
                    return "Alt";
                case Keys.ShiftKey:
                    return "Shift";
                case Keys.LControlKey:
                case Keys.RControlKey:
                    return Side(key == Keys.LControlKey, sided) + "Ctrl";
                case Keys.LMenu:
                case Keys.RMenu:
                    return Side(key == Keys.LMenu, sided) + "Alt";
                case Keys.LShiftKey:
                case Keys.RShiftKey:
                    return Side(key == Keys.LShiftKey, sided) + "Shift";
                case Keys.LWin:
                case Keys.RWin:
                    return Side(key == Keys.LWin, sided) + "Win";
            }
            // A digit-row key gives just its digit, so D7 becomes "7".
            if (key >= Keys.D0 && key <= Keys.D9)
                return ((int)(key - Keys.D0)).ToString();
            // Pad keys gain a Num prefix, so NumPad3 gives "Num3".
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return "Num" + (int)(key - Keys.NumPad0);
            // Any other code uses its Keys member name, such as "F5" or "A".
            return key.ToString();
        }

        private static string Side(bool left, int sided)
        {
            if (sided == 0)
                return "";
            return left ? "Left_" : "Right_";
        }
    }
}
