/*
 * Shows the minigame at an index and records its difficulty.
 */
using UnityEngine;

public class MiniGameManager : MonoBehaviour
{
    public GameObject[] miniGames;

    public int difficulty;

    public void SelectMinigame(int minigame, int difficulty)
    {
        miniGames[minigame].SetActive(true);
        this.difficulty = difficulty;
    }
}
