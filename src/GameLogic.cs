/*
 * Runs one level's session. Start resets time, audio and the kill counter and sets the kill target
 * for the current level. Update then checks the player's health and the kill count each frame to
 * open the game-over or level-complete dialog. Each dialog path hides the gameplay sound object
 * and starts OnLateGamePause, which waits, freezes time and may show an interstitial. A
 * rewarded-video flag in GameManager makes Update resume play and revive the player. The two flags
 * stop either end state from firing again every frame until the reward path or OnGameResume clears
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DecalSystem;

public class GameLogic : MonoBehaviour
{
    [HideInInspector]
    public bool isEnemyFire;
    public GameObject pausedDial,GameOverDial,LevelCompleteDial,nxtBtn;
    public int enemies;
    public GameObject weapon;
    public Button ShootButton;
    public GameObject winPanel;
    public Text winText;
    public Text timerText;
   
    public int levelTime = 200;

    /// <summary>
    /// Set once the game-over dialog opens so Update does not reopen it every frame; the
    /// rewarded-video path clears it so a later death can end the game again.
    /// </summary>
    private bool flagGameOver;
    /// <summary>
    /// Set when the kill target is reached so completion starts only once; OnGameResume clears it.
    /// </summary>
    private bool flagLevelComplete;

    public GameObject gpSound;

    public Text maxen;
    public Text kilene;
    public GameObject pleasewait;
    private void Start() {
        // Time.timeScale and AudioListener.pause keep their values across a scene reload, so
        // without these resets a level loaded after a frozen dialog would start frozen.
        Time.timeScale = 1;
        GameManager.Instance.EnemydeadCount = 0;  
        AudioListener.pause = false;
        
        
     // Kill target per level; a level outside 1 to 10 leaves maxEnemies at whatever GameManager
     // already held.
     switch (Preferences.Instance.Level) {
         case 1:
             GameManager.Instance.maxEnemies = 4;
             break;
         case 2:
             GameManager.Instance.maxEnemies = 9;
             
             break;
         case 3:
             GameManager.Instance.maxEnemies = 8;
             break;
         case 4:
             GameManager.Instance.maxEnemies = 10;
             break;
         case 5:
             GameManager.Instance.maxEnemies = 13;
             break;
         case 6:
             GameManager.Instance.maxEnemies = 13;
             break;
         case 7:
             GameManager.Instance.maxEnemies = 15;
             break;
         case 8:
             GameManager.Instance.maxEnemies = 16;
             break;
         case 9:
             GameManager.Instance.maxEnemies = 14;
             break;
         case 10:
             GameManager.Instance.maxEnemies = 16;
             break;
     }
     maxen.text = GameManager.Instance.maxEnemies.ToString();
     
     ConsoliAds.Instance.HideBanner();
    }

    void Update()
    {
        kilene.text = GameManager.Instance.EnemydeadCount.ToString();
        // The player is found by object name every frame, and health of zero or less opens the
        // game-over dialog.
        if (!flagGameOver && GameObject.Find("Character01").GetComponent<TPSA_PlayerController>().Health <= 0)
        {
            OnGameOver();
        }
        
        
        
        // Example: on level 1 the target is 4, so the fourth kill sets the flag and the completion
        // dialog opens two seconds later.
        if (!flagLevelComplete && GameManager.Instance.maxEnemies <= GameManager.Instance.EnemydeadCount)
        {
            flagLevelComplete = true;
            StartCoroutine(LateLevelComplete());
        }

        // Each frame this flag stays set starts another onrewardresume, and the first one to
        // finish clears the flag after five seconds.
        if (GameManager.Instance.rewardvideoresume)
        {
            StartCoroutine(onrewardresume());
        }
        

        // When a rewarded video finishes, play resumes and a dead player is given 50 health.
        if (GameManager.Instance.rewardvideo)
        {
            Debug.Log("Video Completed");
            OnGameResume();
            if (GameObject.Find("Character01").GetComponent<TPSA_PlayerController>().Health <= 0)
            {
             GameObject.Find("Character01").GetComponent<TPSA_PlayerController>().Health = 50;   
            }
         
            flagGameOver = false;
            GameManager.Instance.rewardvideo = false;
        }
    }

    private IEnumerator LateLevelComplete()
    {
        yield return new WaitForSeconds(2f);
        OnLevelComplete();
    }

    public void OnGamePause()
    {
        pausedDial.SetActive(true);
        gpSound.SetActive(false);
        StartCoroutine(OnLateGamePause(1,2));
    }

    public void OnGameOver()
    {
        flagGameOver = true;
        gpSound.SetActive(false);
        GameOverDial.SetActive(true);
        StartCoroutine(OnLateGamePause(1,3));
    }

    public void OnLevelComplete()
    {
        if (Preferences.Instance.Level == 10)
        {
            nxtBtn.SetActive(false);
        }
        // Unlocks the next level only when finishing the highest unlocked one. Example: level 3
        // with LevelUnlock 3 raises it to 4, while level 10 never raises it.
        if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock && Preferences.Instance.Level <10)
        {
                                	
            Preferences.Instance.LevelUnlock++;
        }
        LevelCompleteDial.SetActive(true);
        gpSound.SetActive(false);
        StartCoroutine(OnLateGamePause(2,4));
    }

    public void OnGameResume()
    {
        // Cancels any pending OnLateGamePause, so time is not frozen and no interstitial shows
        // after resuming. A cancelled completion starts again from Update.
        StopAllCoroutines();
        flagLevelComplete = false;
        gpSound.SetActive(true);
        pausedDial.SetActive(false);
        GameOverDial.SetActive(false);
        Time.timeScale = 1f;
    }

    public void OnGameReplay()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnNextLevel()
    {

        // The same scene is reloaded, and Start and LevelManager read the raised level number to
        // set up the next stage.
        Preferences.Instance.Level = Preferences.Instance.Level + 1;
        
        pleasewait.SetActive(true);
        Application.LoadLevel(Application.loadedLevel);
    }
    
    IEnumerator onrewardresume()
    {
        yield return new WaitForSeconds(5);
        GameManager.Instance.rewardvideoresume = false;
    }

    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Waits t seconds of scaled time, then freezes the game and, unless the ad-removal preference
    /// is set, shows interstitial number sequence. Pause passes 1 and 2, game over 1 and 3, and
    /// level complete 2 and 4.
    /// </summary>
    IEnumerator OnLateGamePause(int t,int sequence)
    {
        yield return new WaitForSeconds(t);
        Time.timeScale = 0f;
        if (!PlayerPrefsX.GetBool("cts_unlock_remove_ads"))
        {
            ConsoliAds.Instance.ShowInterstitial(sequence);
        }
       
    }

    private void OnSuperSonicRewardedVideoAdReward(int amount)
    {
        
    }
    

    public void WatchVideo()
    {
        Debug.Log("Watch Video Called");
        ConsoliAds.Instance.ShowRewardedVideo(5);
    }
}
