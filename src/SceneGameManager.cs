/*
 * Runs one timed round. Update counts down the clock, lets the rating recover toward maxRating,
 * and lowers it by the decay ratings of the on-air studio's parts. It also decays every part and
 * turns a click on a worn part into a minigame. ChangeStudio keeps switching which studio is
 * recording at random intervals, and Win or Lose ends the round and returns to the menu. The
 * playingMiniGame and currentMiniGamePart fields tie the click in Update to the later
 * FinishMiniGame call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class SceneGameManager : MonoBehaviour
{
    #region Singleton

    public static SceneGameManager sPartsManager;
    #endregion

    public Camera cam;

    public StudioData[] studios;

    public TextMeshProUGUI time;
    public Slider ratingBar;

    public int maxRating = 4000;
    public int ratingRecoverRate = 1;

    public int gameTime = 180;
    public Vector2 SceneChangeTime;

    public bool StartOnAwake;
    public bool commercial;

    public MiniGameManager miniGames;
    [Space]
    public AudioClip[] sceneAudios;

    public TextMeshPro[] recCameraText;
    [Space]

    public GameObject win;
    public GameObject lose;

    #region vars
    bool gameover;

    float _currentGameTime;
    float _currentRating;
    float _currentSceneChangeRate;

    int currentStudio;



    bool finished;

    bool playingMiniGame;
    int currentMiniGame;
    PartData currentMiniGamePart;
    #endregion

    private int currentGameTime => gameTime - Mathf.RoundToInt(_currentGameTime);
    private int currentRating => Mathf.RoundToInt(_currentRating);


    void Awake()
    {
        // Keeps the first instance as the shared reference and destroys later copies.
        if (sPartsManager != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            sPartsManager = this;
        }
    }


    void Start()
    {
        StartGame();
    }

    void Win()
    {
        // gameover lets Win and Lose run once, so only the first outcome shows its panel.
        if (gameover) return;
        gameover = true;
        win.SetActive(true);
        StartCoroutine(BackToMainMenu());
    }

    void Lose()
    {
        if (gameover) return;
        lose.SetActive(true);
        gameover = true;
        StartCoroutine(BackToMainMenu());
    }

    IEnumerator BackToMainMenu()
    {
        // Waits five seconds so the win or lose panel stays visible, then loads scene 0 and sets
        // the menu state.
        yield return new WaitForSeconds(5);

        GameManager.gManager.LoadScene(0);
        GameManager.gManager.SetGameState(GameManager.GameState.MENU);
    }

    void Update()
    {
        _currentGameTime += Time.deltaTime;
        // currentGameTime is the remaining seconds, so with 125 left this shows 2:05, the seconds
        // padded to two digits.
        float min = Mathf.Floor(currentGameTime / 60);
        float seg = Mathf.Floor(currentGameTime % 60);

        string segStr = seg.ToString();
        if(seg/10 < 1)
        {
            segStr = "0" + seg;
        }

        time.SetText(min + ":" + segStr);
        

        if (_currentGameTime >= gameTime) Win();

       


        if (_currentRating < maxRating)
        {
            _currentRating += Time.deltaTime * ratingRecoverRate;
        }

        // Only the recording studio's parts lower the rating, each by its decay rating per second.
        for (int j = 0; j < studios[currentStudio].parts.Length; j++)
        {
            _currentRating -= Time.deltaTime * studios[currentStudio].parts[j].getCurrentDecayRating();
        }
        ratingBar.value = currentRating;

        if (_currentRating <= 0) Lose();


        // Every part in every studio decays each frame, whether its studio is on air or not.
        for (int i = 0; i < studios.Length; i++)
        {
            for (int j = 0; j < studios[i].parts.Length; j++)
            {
                studios[i].parts[j].Decay();

                if (!playingMiniGame)
                {
                    bool ok = false;
                    if (Input.GetMouseButtonDown(0))
                    {
                        // Only parts at difficulty 2 or more can be clicked. Once one starts a
                        // minigame, playingMiniGame stops the rest of the loop from checking the
                        // click.
                        if(studios[i].parts[j].GetDifficulty() > 1)
                        {
                            ok = studios[i].parts[j].getBoxRect().Contains(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                        }
                    }

                    if (ok)
                    {
                        playingMiniGame = true;
                        currentMiniGame = studios[i].parts[j].minigameNumber;
                        currentMiniGamePart = studios[i].parts[j];
                        miniGames.SelectMinigame(currentMiniGame, studios[i].parts[j].GetDifficulty());
                    }
                }
            }
        }

    }

    void StartGame()
    {
        studios[currentStudio].recordingSign.gameObject.SetActive(true);

        _currentSceneChangeRate = Random.Range(SceneChangeTime.x, SceneChangeTime.y);
        StartCoroutine(ChangeStudio());

        // Integer division, so the default 4000 starts the bar at 2000.
        _currentRating = maxRating / 2;
        finished = false;

        StartCoroutine(FinishGame());


        for (int i = 0; i < studios.Length; i++)
        {
            for (int j = 0; j < studios[i].parts.Length; j++)
            {
                // Each part gets its own random decay multiplier between 0.2 and 0.4.
                studios[i].parts[j].setDecayMultiplier(Random.Range(0.2f, 0.4f));
            }
        }
    }

    public void FinishMiniGame(bool b)
    {
        playingMiniGame = false;
        // Relies on currentMiniGamePart having been set by a click in Update.
        currentMiniGamePart.SetSuccess(b);
    }

    public bool GetFinished()
    {
        return finished;
    }

    public IEnumerator ChangeStudio()
    {
        yield return new WaitForSeconds(_currentSceneChangeRate);
        studios[currentStudio].recordingSign.gameObject.SetActive(false);
        recCameraText[currentStudio].text = "OFF";
        foreach (StudioObject sO in studios[currentStudio].sObjects)
        {
            sO.DisactiveScene();
        }


        _currentSceneChangeRate = Random.Range(SceneChangeTime.x, SceneChangeTime.y);

        int cStudio = currentStudio;
        // Rerolls one frame at a time until a different studio among indices 0 to 2 comes up.
        while (currentStudio == cStudio)
        {
            currentStudio = Random.Range(0, 3);
            yield return null;
        }

        studios[currentStudio].recordingSign.gameObject.SetActive(true);
        recCameraText[currentStudio].text = "REC";
        foreach (StudioObject sO in studios[currentStudio].sObjects)
        {
            sO.ActiveScene();
        }

        AudioSource.PlayClipAtPoint(sceneAudios[currentStudio], studios[currentStudio].transform.position, 50);

        // Restarts itself, so switching repeats for the rest of the scene.
        StartCoroutine(ChangeStudio());
    }

    IEnumerator FinishGame()
    {
        yield return new WaitForSeconds(gameTime);
        finished = true;
    }

    public void moveCameraToNextPoint(int p)
    {
        // DOTween slides the camera's x position to studio p over one second.
        cam.transform.DOMoveX(studios[p].transform.position.x, 1);
    }
}
