// Stand-in for UnityEngine.Camera, Canvas, Animator, ParticleSystem and RectTransformUtility
// (Unity engine): the state the scripts set and read, nothing drawn.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float _aspect;

        /// <summary>The enabled camera on the active object tagged "MainCamera", else null.</summary>
        public static Camera main => Host.Walk()
            .Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<Camera>()).FirstOrDefault(cam => cam.enabled);

        /// <summary>Width over height of the screen, unless set.</summary>
        public float aspect
        {
            get => _aspect > 0 ? _aspect : (float)Screen.width / Screen.height;
            set => _aspect = value;
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    /// <summary>Plays nothing; it remembers the state it was last told to play, for the host and tests to read.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The state name last given to Play, or null (host-facing, not Unity's).</summary>
        public string LastPlayed { get; private set; }

        public void Play(string stateName) => LastPlayed = stateName;

        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying => _playing;

        public void Play() => _playing = true;

        public void Stop() => _playing = false;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen pixels are taken as world units (the camera adds no projection), so the local
        /// point is the screen point brought into the rectangle's space.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
