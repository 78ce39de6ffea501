using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// A scene object built from data components: Awake calls Setup, and Add hands each data its
    /// actor. An actor that is ILocalization gets language changes.
    /// </summary>
    public class Actor : MonoBehaviour
    {
        public Transform selfTransform;

        private void Awake()
        {
            selfTransform = transform;
            if (this is ILocalization localization) ProcessingLocalization.Default.Add(localization);

            Setup();
        }

        protected virtual void Setup()
        {
        }

        public void Add(IData data, StorageType type)
        {
            data.Setup(this);
        }
    }
}
