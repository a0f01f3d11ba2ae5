/*
 * Runs one level's gameplay from the vehicle it is attached to. Triggers named pPipe2 count toward
 * a goal equal to the length of ScoreRings, and once the goal is reached the script shows the
 * completion dialog, loads TaskCompleted and freezes time. Each frame a press is held, it casts a
 * ray from the camera and acts on the name of the collider it hits. Pause and Resume switch
 * Time.timeScale, the on-screen controls, the banner and the static Rotation.stopsteer together.
 * Resume also clears TimeController.isGamePaused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayScript : MonoBehaviour
{
    public GameObject[] ScoreRings;
    public GameObject levelSprite;
    public GameObject PauseDialog;
    public GameObject GameOverDialog;
    public GameObject TimesUpDialog;
    public GameObject TaskCompleteDialog;
    public GameObject loading;
    public GameObject ScoreLabel;
    public GameObject GoalsLabel;
    public TextMesh showGoals;
    public TextMesh showScore;
    public GameObject brake;
    public GameObject gare;
    public GameObject gas;
    public GameObject resetButton;
    public GameObject pauseButton;
    public GameObject _unrealFire;
    /// <summary>
    /// Pickups collected so far, compared with TotalScoreRings on every frame and shown by OnGUI.
    /// </summary>
    public int count;
    public int score;
    public int TotalScoreRings;
    public GameObject ResetButton;
    public int i;
    public Camera Camera;
    public bool CharBoostActive;
    Ray ray;
    RaycastHit hit;
    private void Start()
    {
        MoPubAds.hideBanner();
        CharBoostActive = true;
        this.ControlsShow();
        Rotation.stopsteer = true;
        // Time.timeScale is global and carries over between scenes, so a scene left paused or
        // completed at 0 would otherwise start frozen.
        Time.timeScale = 1f;
        TotalScoreRings = ScoreRings.Length;
        levelSprite.SetActive(true);
        // Invoke runs on scaled time, so the level sprite stays up for 1.5 s of unpaused play.
        this.Invoke("hideLevelSprite", 1.5F);
    }

    private void hideLevelSprite()
    {
        levelSprite.SetActive(false);
    }

    private void ControlsHide()
    {
        brake.SetActive(false);
        gare.SetActive(false);
        gas.SetActive(false);
        resetButton.SetActive(false);
        pauseButton.SetActive(false);
    }

    private void ControlsShow()
    {
        brake.SetActive(true);
        gas.SetActive(true);
        gare.SetActive(true);
        resetButton.SetActive(true);
        pauseButton.SetActive(true);
    }

    private void Update()
    {
        // With 5 rings, the fifth pickup makes count 5 and this branch runs. CharBoostActive lets
        // its inner block run only once.
        if (count == TotalScoreRings)
        {
            Rotation.stopsteer = false;
            TaskCompleteDialog.SetActive(true);
            if (CharBoostActive)
            {
                if (Application.platform == RuntimePlatform.Android)
                    Debug.Log("Charboost called");
                CharBoostActive = false;
            }
            Application.LoadLevel("TaskCompleted");
            this.ControlsHide();
            Time.timeScale = 0;
            Debug.Log("next level");
        }

        // GetMouseButton is true on every frame of a held press, so these handlers can repeat
        // while the finger stays down.
        if (Input.GetMouseButton(0))
        {
            this.ray = Camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(this.ray, out hit))
            {
                if (hit.collider.name == "ResetButton")
                {
                    gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
                    // Turning the collider off stops a held press from lifting the vehicle again
                    // on every frame. EnableReset turns it back on 2 s later, and that delay is
                    // scaled time, so it stalls while paused.
                    resetButton.GetComponent<BoxCollider>().enabled = false;
                    this.Invoke("EnableReset", 2f);
                    Debug.Log("Reset Button");
                }

                // Update keeps running at timeScale 0, so a later Resume tap is still read while
                // paused.
                if (hit.collider.name == "PauseButton")
                {
                    
                    MoPubAds.showBanner();
                    this.PauseDialog.SetActive(true);
                    Time.timeScale = 0f;
                    this.ControlsHide();
                    Rotation.stopsteer = false;
                    Debug.Log("Pause Button");
                }

                if (hit.collider.name == "Resume")
                {
                    MoPubAds.hideBanner();
                    MoPubAds.hideBanner();
                    this.PauseDialog.SetActive(false);
                    Time.timeScale = 1f;
                    // TimeController's own pause button sets this flag. Clearing it here lets the
                    // countdown continue.
                    TimeController.isGamePaused = false;
                    this.ControlsShow();
                    Rotation.stopsteer = true;
                    Debug.Log("Resume Button");
                }
                if (hit.collider.name == "Main")
                {
                    Application.LoadLevel(0);

                    Debug.Log("Main Button");
                }

                if (hit.collider.name == "Next")
                {
                    MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
                    // The example numbers assume the existing offset: finishing build index 4
                    // stores at least 3, so Levels[0] through Levels[3] become selectable.
                    Application.LoadLevel(Application.loadedLevel + 1);
                    // Next opens the level after the one finished (Level1 is build index 2), unless
                    // it is open already. Level selection enables every index up to this count.
                    PlayerPrefs.SetInt("OpenLevels", System.Math.Max(PlayerPrefs.GetInt("OpenLevels"), Application.loadedLevel - 1));
                    Debug.Log("Next Button");
                }

                if (hit.collider.name == "Restart")
                {
                    MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
                    // Reloads the current build index, which runs Start again with a fresh count
                    // and score.
                    Application.LoadLevel(Application.loadedLevel);
                    Debug.Log("Restart Button");
                }
            }
        }
    }

    /// <summary>
    /// Called by Invoke after a reset press.
    /// </summary>
    private void EnableReset()
    {
        resetButton.GetComponent<BoxCollider>().enabled = true;
    }

    private void OnGUI()
    {
        // OnGUI can run more than once per frame. It only rewrites text, e.g. "3/5" for goals.
        showScore.text = score.ToString();
        showGoals.text = count + "/" + TotalScoreRings;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause during the 4 s delays the game-over dialog.
    /// </summary>
    private IEnumerator GameFinish(float time)
    {
        yield return new WaitForSeconds(time);
        GameOverDialog.SetActive(true);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Every such collision starts its own coroutine, so repeated hits each show the dialog
        // again after their delay.
        if (collision.gameObject.tag == "unreal")
        {
            Debug.Log("Vehshi.......Fire");
            _unrealFire.SetActive(true);
            StartCoroutine(GameFinish(4f));
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == "pPipe2")
        {
            // Destroying the pickup removes its trigger, so later passes through the same spot add
            // nothing. Each pickup adds 10 and saves the running score under "Score".
            Destroy(collision.gameObject);
            count++;
            score = score + 10;
            PlayerPrefs.SetInt("Score", score);
        }
    }
}
