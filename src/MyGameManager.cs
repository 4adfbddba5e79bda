/*
 * Runs one game session. At Start it loads the saved high score and shows it. StartGame records a
 * tilt baseline, picks the control type by platform and asks SpawnManager and WaveManager to
 * begin. EndGame freezes the spawners, enemies and skills, settles the high score and switches
 * back to the camera captured at Start. The high score is kept in PlayerPrefs under HighscoreKey
 * and is written only when a run ties or beats it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyGameManager : Singleton<MyGameManager> 
{
    public Transform T_Planet; //Use to dictate an object that is the centre of the world
    public float m_planetRadius = 28;
    int highScore; //Save and load!

    [HideInInspector]
    public Vector3 caliberateVec;

    string HighscoreKey = "Highscore";

    ControlType controlType; // change logic based on current control 
    Camera startCamera;

    bool IsMobile;

    private void Start()
    {
        // Kept so EndGame can return to whichever camera was main when this component started.
        startCamera = Camera.main;
        IsMobile = Application.isMobilePlatform;
        Load();
        Singleton<UI_GameplayManager>.Instance.UpdateHighscoreText(highScore);
    }

    public void ChangeControlType(ControlType cT)
    {
        controlType = cT;
    }

    public ControlType GetControlType()
    {
        return controlType;
    }

    public void StartGame() 
    {
       caliberateVec = new Vector3(Input.acceleration.x, 0, Input.acceleration.y);

       if(IsMobile)
        {
            ChangeControlType(ControlType.TILT);
        }
        else
        {
            ChangeControlType(ControlType.WASD);
        }
       
       Singleton<SpawnManager>.Instance.SpawnPlayer();
       Singleton<WaveManager>.Instance.SetupForNextWave();
    }

    public void RestartGame() 
    {
        SceneManager.LoadScene(0);
    }
  
    public void EndGame()
    {
        Singleton<UI_GameplayManager>.Instance.ShowGameOverUI();
        Singleton<WaveManager>.Instance.StopCooroutine();
        Singleton<WaveManager>.Instance.enabled = false;

        Singleton<SpawnManager>.Instance.StopCooroutine();
        Singleton<SpawnManager>.Instance.enabled = false;

        EnemyController[] allEnemy = FindObjectsOfType<EnemyController>();

        foreach (EnemyController enemy in allEnemy)
        {
            enemy.enabled = false;
        }

        BaseSkill[] allSkill = FindObjectsOfType<BaseSkill>();

        foreach (BaseSkill skill in allSkill)
        {
            skill.enabled = false;
        }

        CheckNewHighScore();


        // The position must be read before the gameplay camera is deactivated, because afterwards
        // Camera.main no longer returns it and the start camera could not take over from the same
        // spot.
        var pos = Camera.main.gameObject.transform.position;

        Camera.main.gameObject.SetActive(false);
        startCamera.gameObject.SetActive(true);
        startCamera.transform.position = pos;

    }

    void CheckNewHighScore() 
    {
        int currScore = Singleton<UI_GameplayManager>.Instance.GetKillCount();

        // A tie also counts, so a score equal to the stored one rewrites the same value.
        if (currScore >= highScore) 
        {
            highScore = currScore;
            Singleton<UI_GameplayManager>.Instance.UpdateHighscoreText(highScore);
            Save();
        }

        Singleton<UI_GameplayManager>.Instance.EndGame_HighScoreText(highScore);
    }

    void Save() 
    {
        PlayerPrefs.SetInt(HighscoreKey, highScore);
    }

    void Load() 
    {
        // Falls back to 0 when no high score has been saved yet.
        highScore = PlayerPrefs.GetInt(HighscoreKey, 0);
    }
}
