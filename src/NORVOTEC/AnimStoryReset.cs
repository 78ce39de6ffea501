/*
 * Restarts every Animator in the list on its "Story" state, first calling StartAnim on an
 * AnimStoryController if one sits on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    public class AnimStoryReset : MonoBehaviour
    {
        [SerializeField] public List<Animator> animations;

        public void ResetAnimation()
        {
            var count = animations.Count;

            for (int i = 0; i < count; i++)
            {
                var animation = animations[i].gameObject.GetComponent<AnimStoryController>();
                if (animation) animation.StartAnim();
                
                animations[i].Play("Story");
            }
                
        }
    }
}
