/*
 * Plain data classes describing one level: its size, season, version, number, id and type strings,
 * goals, limits and a flat list of tiles. Both constructors create fresh goals, limits and
 * tile-list objects, so none of these references starts null; the parameterized constructor also
 * copies the header values.
 */
using NORVOTEC.Data.Game;
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC.Data.Game
{
    /// <summary>
    /// Three goals kept as paired strings, where goal_0N goes with value_0N by suffix number.
    /// </summary>
    public class GoalsData
    {
        public string goal_01;
        public string goal_02;
        public string goal_03;

        public string value_01;
        public string value_02;
        public string value_03;
    }

    public class LevelData
    {
        /// <summary>
        /// Static, so one value is shared by every LevelData and a change is seen by all readers.
        /// </summary>
        public static int NumColors = 6;

        public int width;
        public int height;
        public int season;
        public int version;
        public int level_number;
        public string level_id;
        public string level_type;
        public GoalsData goals;
        public LimitsData limits;
        /// <summary>
        /// Tiles of the game layer kept in one list rather than a grid; ClearLayer empties it in
        /// place, so anyone holding this list sees it emptied.
        /// </summary>
        public List<TileType> layer_game;


        public LevelData()
        {
            goals = new GoalsData();
            limits = new LimitsData();
            layer_game = new List<TileType>();
        }

        public LevelData(int width, int height, int season, int version, int levelNumber, string levelId, string levelType)
        {
            this.width = width;
            this.height = height;
            this.season = season;
            this.version = version;
            this.level_number = levelNumber;
            this.level_id = levelId;
            this.level_type = levelType;

            goals = new GoalsData();
            limits = new LimitsData();
            layer_game = new List<TileType>();
        }

        public void ClearLayer()
        {
            layer_game.Clear();
        }
    }
}
