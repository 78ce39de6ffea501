/*
 * Sends a StateChange UI signal named "RectTransformDimensionsChange" each time Unity reports that
 * this object's RectTransform dimensions changed.
 */
using NORVOTEC.Signals;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC
{
    public class MonoResizeEvent : MonoBehaviour
    {
        private void OnRectTransformDimensionsChange()
        {
            ProcessingSignals.Send(new SignalUIChange()
            {
                tag = Tag.StateChange,
                Name = "RectTransformDimensionsChange"
            });
        }
    }
}
