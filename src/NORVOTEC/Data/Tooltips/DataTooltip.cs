/*
 * Serializable tooltip settings; Setup clones the template under an actor, places, scales and
 * hides the clone, then writes label into its text.
 */
using System;
using UnityEngine;

namespace NORVOTEC.Data.Tooltips
{
    [Serializable]
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class DataTooltip : IData
    {
        public Vector3 scale = new Vector3(1f, 1f, 1f);
        public Transform template;
        public string label;
        public Vector2 position;
        public TMPro.TextMeshProUGUI text;
        [NonSerialized]
        protected internal Transform tooltip;

        public void Setup(NORVOTEC.Actor actor)
        {
            // Local position and scale are set after SetParent so they are relative to the actor,
            // with z forced to 0; a template lacking a bg/label child makes Find return null and
            // GetComponent throw.
            tooltip = UnityEngine.Object.Instantiate(template, Vector3.zero, Quaternion.identity);
            tooltip.transform.SetParent(actor.transform);
            tooltip.localPosition = new Vector3(position.x, position.y);
            tooltip.localScale = new Vector3(scale.x, scale.y, scale.z);
            tooltip.gameObject.SetActive(false);

            text = tooltip.Find("bg/label").GetComponent<TMPro.TextMeshProUGUI>();
            text.text = label;
        }

        public void Dispose()
        { }
    }
}
