/*
 * Sixteen editor icon choices: eight colours as circles numbered 0 to 7, then the same eight
 * colours in the same order as diamonds numbered 8 to 15, so subtracting 8 from a diamond gives
 * its circle, e.g. DiamondRed 14 to CircleRed 6.
 */
namespace LeopotamGroup.EditorHelpers {
    public enum GameObjectImageIconType {
        CircleGray = 0,
        CircleBlue = 1,
        CircleTeal = 2,
        CircleGreen = 3,
        CircleYellow = 4,
        CircleOrange = 5,
        CircleRed = 6,
        CirclePurple = 7,
        DiamondGray = 8,
        DiamondBlue = 9,
        DiamondTeal = 10,
        DiamondGreen = 11,
        DiamondYellow = 12,
        DiamondOrange = 13,
        DiamondRed = 14,
        DiamondPurple = 15,
    }
}
