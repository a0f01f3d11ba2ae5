/*
 * Counts down a per-level time limit and ends the level when it runs out. The limit is looked up
 * by build index in a fixed table. It decreases by frame time unless paused. Once it drops below
 * zero, the script shows the times-up dialog and an interstitial, hides the controls and freezes
 * time, once only. The static isTimeOver and isGamePaused flags are shared with GamePlayScript.
 * Its Resume handler clears isGamePaused, and this script's pause button sets it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class TimeController : MonoBehaviour
{
    public TextMesh timeTM;
    public float timeToCompleteLevel;
    public static bool isTimeOver = false;
    public GameObject TimesUpDialog;
    public static bool isGamePaused = false;
    public GameObject buttonPaused;
    public GameObject brake;
    public GameObject gare;
    public GameObject gas;
    public GameObject resetButton;
    public GameObject pauseButton;
    public GameObject ScoreLabel;
    public GameObject GoalsLabel;
    public TextMesh showGoals;
    public TextMesh showScore;
    public Camera cam;
    RaycastHit hit;
    Ray ray;
    bool checkIt = false;
    /// <summary>
    /// Indexed by build index. Level1 at index 2 gets 50 s, and an index above 21 would throw.
    /// </summary>
    int[] timeToCompleteLevels = { 0, 0, 50, 80, 100, 110, 130, 150, 180, 200, 220, 240, 260, 280, 300, 320, 340, 360, 380, 400, 420, 450 };

    void Start()
    {
        timeToCompleteLevel = timeToCompleteLevels[Application.loadedLevel];
        checkIt = false;
        // These statics survive scene loads, so each level must clear them or a previous time-out
        // or pause would carry over.
        isTimeOver = false;
        isGamePaused = false;
    }

    void ControlsHide()
    {
        brake.SetActive(false);
        gare.SetActive(false);
        gas.SetActive(false);
        resetButton.SetActive(false);
        pauseButton.SetActive(false);
    }

    void ControlsShow()
    {
        brake.SetActive(true);
        gas.SetActive(true);
        gare.SetActive(true);
        resetButton.SetActive(true);
        pauseButton.SetActive(true);
    }

    void Update()
    {
        ray = cam.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject == buttonPaused)
            {
                MoPubAds.showBanner();
                isGamePaused = true;
                Time.timeScale = 0;
            }
        }

        // Decrementing stops once the value is below zero, so it ends just under it, e.g. 0.01 -
        // 0.02 = -0.01.
        if (timeToCompleteLevel >= 0 && !isGamePaused)
        {
            timeToCompleteLevel -= Time.deltaTime;
        }

        // isTimeOver latches, so the dialog and ad fire on one frame only.
        if (timeToCompleteLevel < 0 && (!isTimeOver))
        {
            Debug.Log("cc");
            Rotation.stopsteer = false;
            TimesUpDialog.SetActive(true);
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("Charboost called");
            }
            ControlsHide();
            isTimeOver = true;
            Time.timeScale = 0;
        }
        // The cast truncates toward zero, so 49.7 shows "49/50" and -0.01 shows "0/50".
        timeTM.text = ((int)timeToCompleteLevel).ToString() + "/" + timeToCompleteLevels[Application.loadedLevel].ToString();
    }

    IEnumerator Delay(float t)
    {
        yield return new WaitForSeconds(t);
    }
}
