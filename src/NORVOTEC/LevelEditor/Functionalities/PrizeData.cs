/*
 * Holds a prize as a coin count and two booster pack names.
 */
using NORVOTEC.Global;

namespace NORVOTEC.LevelEditor.Functionalities
{
    public class PrizeData
    {
		public int coins;
      	public string booster_pack1;
      	public string booster_pack3;
    }
}
