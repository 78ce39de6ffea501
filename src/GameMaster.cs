using UnityEngine;

/// <summary>
/// Keeps the wildcards that the save slots store.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public static GameMaster my_GameMaster;

    public int max_number_of_wildcards;
    public int[,] wild_cards;

    private void Awake()
    {
        my_GameMaster = this;
    }
}
