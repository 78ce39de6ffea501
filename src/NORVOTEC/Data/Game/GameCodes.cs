/*
 * Signed cell codes: BLOCK is negative, EMPTY is zero, and tile shapes take positive values from 3
 * to 7.
 */
namespace NORVOTEC.Data.Game
{
    public enum GameCodes
    {
        BLOCK = -1,
        EMPTY = 0,
        TILE_TRIANGLE = 3,
        TILE_QUAD = 4,
        TILE_STAR = 5,
        TILE_HEXAGON = 6,
        TILE_CIRCLE = 7
    }
}
