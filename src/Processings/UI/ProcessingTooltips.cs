/*
 * Closes all registered tooltips on the first new mouse press after they appear. All state is
 * static, so every instance shares one list and one set of flags. Add marks the press that opened
 * a tooltip as already held, so Tick ignores it until the button is released.
 */
using NORVOTEC;
using NORVOTEC.UIActors.Tooltips;
using System.Collections.Generic;
using UnityEngine;

namespace Processings.UI
{
    public class ProcessingTooltips : ProcessingBase, ITick, System.IDisposable
    {
        static List<UIActorTooltip> _tooltips;

        static bool _isActive;
        static bool _isPressed;
        static bool _isWaitForOutput;

        public void Tick()
        {
            if (!_isActive)
            {
                return;
            }

            // Releasing the button clears _isPressed, so the next press counts as new.
            if (!Input.GetMouseButton(0))
            {
                if (!_isPressed)
                {
                    return;
                }

                _isPressed = false;

                return;
            }

            // Still the press that Add recorded, which must not close the tooltip it opened.
            if (_isPressed)
            {
                return;
            }

            if (Input.GetMouseButton(0))
            {
                _isActive = false;

                // Each tooltip is hidden before the list is emptied, and checking stops until the
                // next Add.
                for (int i = 0; i < _tooltips.Count; i++)
                {
                    _tooltips[i].Hide();
                }

                _tooltips.Clear();
            }
        }

        public void Add(UIActorTooltip tooltip)
        {
            // Created on first use; Tick only reads the list while _isActive is set, and only Add
            // sets it, after the list exists.
            if (_tooltips == null)
            {
                _tooltips = new List<UIActorTooltip>();
            }

            _tooltips.Add(tooltip);
            _isWaitForOutput = true;
            _isPressed = true;
            _isActive = true;
        }

        public void Dispose()
        {

        }
    }
}
