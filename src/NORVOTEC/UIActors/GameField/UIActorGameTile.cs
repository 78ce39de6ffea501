/*
 * Shows one game-field tile whose game code, 3 to 7, picks its icon from iconList and its cell
 * name from TRIANGLE to CIRCLE. UpdateData rebuilds the icon only when the code has changed since
 * the last build. Next advances the code by one, plays the Morph animation and rebuilds the icon
 * after 0.21 seconds. It then reports TileSelect as an animation complete; at code 7 it reports at
 * once without changing the code.
 */
namespace NORVOTEC.UIActors.GameField
{
	using Data.GameField;
	using UnityEngine;
	using Signals;

	public class UIActorGameTile : Actor
	{
		public DataGameTile  dataGameTile;

		private Animator     _anim;

		public Vector2Int TilePos
		{
			get { return dataGameTile.pos; }
		}

		public int GameCode
		{
			get { return dataGameTile.gameCode; }
		}

		public string CellName
		{
			get { return GetCellNameByGameCode(); }
		}

		protected override void Setup()
		{
			Add(dataGameTile, StorageType.Global);
			UpdateData();
		}

		private void UpdateData()
		{
			var tmplTile = dataGameTile.icon;
			// currentCode records the code of the icon already built, so a repeated call with an
			// unchanged code keeps the current icon.
			if (dataGameTile.currentCode == dataGameTile.gameCode) return;

			foreach(Transform o in tmplTile)
				Destroy(o.gameObject);
			
			Transform newIcon = null;
			// Codes 3 to 7 map to iconList entries 0 to 4, e.g. code 5 uses iconList[2]; any other
			// code leaves the icon empty after the old children are destroyed.
			switch (GameCode)
			{
				case 3 :
					newIcon = Instantiate(dataGameTile.iconList[0], Vector3.zero, Quaternion.identity);
					break;
				case 4 :
					newIcon = Instantiate(dataGameTile.iconList[1], Vector3.zero, Quaternion.identity);
					break;
				case 5 :
					newIcon = Instantiate(dataGameTile.iconList[2], Vector3.zero, Quaternion.identity);
					break;
				case 6 :
					newIcon = Instantiate(dataGameTile.iconList[3], Vector3.zero, Quaternion.identity);
					break;
				case 7 :
					newIcon = Instantiate(dataGameTile.iconList[4], Vector3.zero, Quaternion.identity);
					break;
					
			}
			if(newIcon)
			{
				newIcon.SetParent(tmplTile);
				newIcon.localPosition = Vector3.zero;
				newIcon.localScale = Vector3.one;
				newIcon.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				_anim = null;
				// The morph animator sits on a child named block and stays disabled until Next
				// plays it. _anim is cleared first, so a new icon without that child leaves no
				// reference to the destroyed one.
				var block = newIcon.Find("block");
				if (block != null)
				{
					_anim = block.GetComponent<Animator>();
					if (_anim != null)
					{
						_anim.enabled = false;
					}
				}
			}
			dataGameTile.icon.gameObject.SetActive(true);
			
			dataGameTile.currentCode = dataGameTile.gameCode;
		}

		public void Next()
		{
			Debug.Log($"UIActorGameTile Next");
			// 7 is the last code, so the tile stops there but still sends the same completion
			// signal.
			if (dataGameTile.gameCode >= 7)
			{
				ProcessingSignals.Send(new SignalAnimationUpadate{tag = Tag.AnimationComplete,
					Name="TileSelect", Value = this});
				return;
			}
			dataGameTile.gameCode++;
			if (_anim != null)
			{
				_anim.enabled = true;
				_anim.Play("Morph");
			}

			// The rebuild waits 0.21 seconds, so the morph plays on the old icon before UpdateData
			// replaces it.
			Invoke(nameof(OnCompleteAnimNext), 0.21f);
		}

		private void OnCompleteAnimNext()
		{
			Debug.Log($"UIActorGameTile OnCompleteAnimNext");
			UpdateData();
			ProcessingSignals.Send(new SignalAnimationUpadate{tag = Tag.AnimationComplete,
				Name="TileSelect", Value = this});
		}

		public void Prev()
		{
			Debug.Log($"UIActorGameTile UpdateData");
			dataGameTile.icon.gameObject.SetActive(true);
		}

		public void SetTilePosition(int xPos, int yPos)
		{
			dataGameTile.pos = new Vector2Int(xPos, yPos);
		}

		/// <summary>
		/// Setting the code that is already shown does not rebuild the icon.
		/// </summary>
		public void SetGameCode(int gameCode)
		{
			this.dataGameTile.gameCode = gameCode;
			UpdateData();
		}

		private int GetGameCodeByCellName(string cellName)
		{
			var gameCode = 0;
			switch (cellName)
			{
				case "TRIANGLE"  :   gameCode = 3;   break;
				case "SQUARE"    :   gameCode = 4;   break;
				case "STAR"      :   gameCode = 5;   break;
				case "HEX"       :   gameCode = 6;   break;
			}
			return gameCode;
		}
		/// <summary>
		/// Any code outside 3 to 7 gives "NONE".
		/// </summary>
		private string GetCellNameByGameCode()
		{
			string n;
			switch (GameCode)
			{
				case 3              :   n = "TRIANGLE";  break;
				case 4              :   n = "SQUARE";    break;
				case 5              :   n = "STAR";      break;
				case 6              :   n = "HEX";       break;
				case 7              :   n = "CIRCLE";    break;
				default             :   n = "NONE";      break;
			}
			return n;
		}
	}
}
