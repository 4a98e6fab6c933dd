/*
 * Keeps the first GameManager as a static singleton, destroys later copies in Awake, and passes
 * scene loads and a game state through.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    #region Singleton

    public static GameManager gManager;
    #endregion

    public enum GameState { MENU }

    public GameState gameState;

    void Awake()
    {
        // A destroyed earlier instance compares equal to null, so a replacement is kept.
        if (gManager != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            gManager = this;
        }
    }

    public void LoadScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void SetGameState(GameState state)
    {
        gameState = state;
    }
}
