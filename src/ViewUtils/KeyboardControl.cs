/*
 * Reports whether Control or Shift is held right now by reading Keyboard.Modifiers on every
 * access. Masking out one flag makes the answer true whatever other modifiers are also held.
 */
namespace Evravel.ViewUtils
{
    using System.Windows.Input;
    
    public class KeyboardControl
    {
        public bool IsControlKeyPressed
        {
            get
            {
                return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            }
        }

        public bool IsShiftKeyPressed
        {
            get
            {
                return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
            }
        }
    }
}
