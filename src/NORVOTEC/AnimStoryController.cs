using NORVOTEC.Signals;
using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// Times the story intro: StartAnim (re)starts it, and once it has run for length seconds it
    /// sends HIDE_ANIMSTORY, once per start.
    /// </summary>
    public class AnimStoryController : MonoBehaviour
    {
        public float length = 5f;

        private float _time = -1f;

        public void StartAnim()
        {
            _time = 0f;
        }

        private void Update()
        {
            if (_time < 0f) return;

            _time += Time.deltaTime;
            if (_time < length) return;

            _time = -1f;
            ProcessingSignals.Send(new SignalUIChange(Tag.StateChange, "HIDE_ANIMSTORY"));
        }
    }
}
