/*
 * Groups a list of particle systems so that PlayAll and StopAll start or stop each one in list
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    public class PartclesPlay : MonoBehaviour
    {
        public List<ParticleSystem> systems;
        
        void Start()
        {
        }

        public void PlayAll()
        {
            var count = systems.Count;
            for (int i = 0; i < count; i++)
            {
                // Play with no arguments uses Unity's default, which also plays child particle
                // systems.
                systems[i].Play();
            }
        }

        public void StopAll()
        {
            var count = systems.Count;
            for (int i = 0; i < count; i++)
            {
                // Stop with no arguments uses Unity's defaults, which include child systems and
                // let live particles finish.
                systems[i].Stop();
            }
        }
    }
}
