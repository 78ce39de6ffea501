/*
 * Registers its player data globally, wires the button tap, and starts with the select marker
 * hidden. dataPlayerID.btn and select are used right after adding, so both must be set by then.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NORVOTEC.Global;
using NORVOTEC.Global.States;
using NORVOTEC.Princess.Data;
using NORVOTEC.Signals;
using NORVOTEC.Solitaire;
using NORVOTEC.Solitaire.Data;

namespace NORVOTEC.Princess.UIActors
{
    public class UIActorPlayerID : Actor
    {
		public DataPlayerID dataPlayerID;

        override protected void Setup()
        {
			this.Add (dataPlayerID, StorageType.Global);
			dataPlayerID.btn.onClick.AddListener(OnTap);

			Select (false);
        }

		void Select(bool value)
		{
			dataPlayerID.select.gameObject.SetActive (value);
		}

		void OnTap()
		{
		}
    }
}
