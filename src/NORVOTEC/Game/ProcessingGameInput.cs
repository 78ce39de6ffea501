/*
 * Turns the left mouse button into a release signal. Each Tick while active, a held button records
 * a press, and the first tick after release sends TapCancel for "Cells" when no object is
 * selected, then clears the press. All three fields are static, so every instance shares them, and
 * switching IsActive off drops a pending press.
 */
using NORVOTEC.Signals;
using UnityEngine;

namespace NORVOTEC.Game
{
    public class ProcessingGameInput : ProcessingBase, ITick
    {
        static bool _isPressed;
        static GameObject _selectedGO;
        static bool _isActive;

        public bool IsActive
        {
            get
            {
                return _isActive;
            }

            set
            {
                _isActive = value;
                if (value == false)
                {
                    _isPressed = false;
                }
            }
        }

        public void Tick()
        {
            if (_isActive == false)
                return;

            // While the button is held the press is remembered; nothing here sets _selectedGO.
            if (!Input.GetMouseButton(0))
            {
                if (_isPressed == false)
                    return;

                if (_selectedGO == null)
                {
                    ProcessingSignals.Send(new SignalDataUpdate() { tag = Tag.TapCancel, Name = "Cells" ,Value = null});
                }

                _selectedGO = null;
                _isPressed = false;
                return;
            }
            _isPressed = true;
        }
    }
}
