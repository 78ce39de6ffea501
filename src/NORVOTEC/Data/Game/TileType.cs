/*
 * One tile entry with grid coordinates and cell, type and over strings, comparable only by its
 * cell string.
 */
using UnityEngine;

namespace NORVOTEC.Data.Game
{
    public class TileType : System.IComparable<TileType>
    {
        public int x = 0;
        public int y = 0;
        public string type;
        public string cell;
        public string over;

        public TileType() { }

        /// <summary>
        /// Coordinates default to -1 here, while the parameterless constructor leaves them at 0.
        /// </summary>
        public TileType(string cell, string type, string over = null, int x = -1, int y = -1)
        {
            this.type = type;
            this.cell = cell;
            this.over = over;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Returns 0 only when other's cell is non-null and equal to this cell, otherwise 1, so it
        /// reports match or no match and never -1; a null other throws.
        /// </summary>
        public int CompareTo(TileType other)
        {
            if (other.cell != null && cell == other.cell)
                return 0;
            else
                return 1;
        }
    }
}
