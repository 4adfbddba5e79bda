/*
 * Drives the menu, tutorial, gameplay and game-over panels and keeps the run's kill count. The
 * buttons step from the menu to the tutorial to gameplay, where PressStartGame also enables the
 * audio object and calls MyGameManager.StartGame. MyGameManager later reads the count and has the
 * end-of-game texts filled in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameplayManager : Singleton<UI_GameplayManager>
{
    #region MenuUI
    [Header("Menu: Reference")]
    public GameObject GO_MenuUI;
    public GameObject GO_TutorialUI;
    #endregion

    #region Gameplay
    [Header("Start: Reference")]
    public GameObject GO_AudioManager;
    public GameObject GO_GameplayUI;
    #endregion

    #region Gameplay UI
    [Header("Gameplay: Reference")]
    public Text TXT_Score;
    public Text TXT_HighScore;
    public Text TXT_Debug;

    #endregion

    #region GameOverUI

    [Header("GameOver: Reference")]
    public GameObject GO_GameOverUI;
    public Text TXT_FinalScore;
    public Text TXT_FinalHighScore;
    #endregion

    /// <summary>
    /// Starts at 0 on each scene load and changes only through IncrementScore; it is the score the
    /// high-score check compares.
    /// </summary>
    int killCount;

    #region Menu UI

    public void PressPlayButton()
    {
        GO_MenuUI.SetActive(false);
        GO_TutorialUI.SetActive(true);
    }

    public void PressStartGame()
    {
        GO_TutorialUI.SetActive(false); 
        GO_GameplayUI.SetActive(true);
        GO_AudioManager.SetActive(true);

        Singleton<MyGameManager>.Instance.StartGame();
    }
    #endregion

    #region Gameplay UI

    public void UpdateDebugText(string debugText) 
    {
        TXT_Debug.text = debugText;
    }

    public void IncrementScore(int incrementCount)
    {
        killCount += incrementCount;

        TXT_Score.text = "Score: " + killCount.ToString();
    }

    public void UpdateHighscoreText(int newhighscore) 
    {
        TXT_HighScore.text = "Highscore: " + newhighscore.ToString();
    }

    /// <summary>
    /// Uses the stored kill count for the final score and the passed value for the high score, then
    /// hides the in-game score texts.
    /// </summary>
    public void EndGame_HighScoreText(int newhighscore)
    {
        TXT_FinalScore.text = "Score:\n" + killCount.ToString();
        TXT_FinalHighScore.text = "Highscore:\n" + newhighscore.ToString();

        TXT_HighScore.enabled = false;
        TXT_Score.enabled = false;
    }
    #endregion

    #region EndgamegameUI
    public void ShowGameOverUI()
    {
        Debug.Log("WHy");
        GO_GameOverUI.SetActive(true);
    }
    #endregion

    public int GetKillCount() 
    {
        return killCount;
    }
}
