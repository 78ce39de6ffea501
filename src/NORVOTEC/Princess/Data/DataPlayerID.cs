/*
 * Holds a player entry's button parts: Setup takes the actor's Button, writes label into its
 * 'label' child text, and caches its 'select' child, which UIActorPlayerID shows or hides.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using NORVOTEC.Global;
using NORVOTEC.Solitaire;

namespace NORVOTEC.Princess.Data
{
	public class DataPlayerID : IData, IComponent
	{
		public Button btn;

		public string label;
		public TextMeshProUGUI text;

		public Transform select;

		public void Setup(Actor actor)
		{
			Debug.Log ("DataPlayerID Setup");
			btn = actor.transform.GetComponent<Button>();
			text = btn.transform.Find("label").GetComponent<TextMeshProUGUI> ();
			text.text = label;

			select = btn.transform.Find("select");
		}

		public void Dispose()
		{
		}
	}
}
