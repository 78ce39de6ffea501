using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// A scene's entry point: makes sure of the toolbox, hands it the scene's data assets, then
    /// calls Setup.
    /// </summary>
    public class Starter : MonoBehaviour
    {
        public List<DataGame> data = new List<DataGame>();

        private void Awake()
        {
            Toolbox.Add<ProcessingSceneLoad>();
            foreach (DataGame item in data)
            {
                Toolbox.Add(item);
            }

            Setup();
        }

        protected virtual void Setup()
        {
        }
    }
}
