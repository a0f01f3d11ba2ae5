/*
 * Drives the main menu. Awake sets up the banner and preloads three interstitials so that later
 * code can show them. Start shows one on returns to the menu and then shows the banner. Update
 * opens an exit dialog on Escape and routes taps to play, feedback, privacy and more-apps actions.
 * The static isBackToMainMenu is set on Play, so every later visit to this scene shows the
 * interstitial.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject dialogexit;
    public GameObject btnPlay;
    public GameObject btnFeedback;
    public GameObject btnMore;
    public GameObject PrivacyPolicy;

    /// <summary>
    /// Static fields keep their value across scene loads for the life of the app, which is what
    /// lets Start tell a first visit from a return.
    /// </summary>
    static public bool isBackToMainMenu = false;

    void Awake()
    {
        MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
        MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
        MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
        MoPubAds.loadAd(MoPubAds._interstitialOnGpExitId);
    }


    void Start()
    {
        if (isBackToMainMenu)
        {
          MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        }
        // Start showing banners
        MoPubAds.showBanner();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MoPubAds.showAd(MoPubAds._interstitialOnGpExitId);
            dialogexit.SetActive(true);
            btnFeedback.SetActive(false);
            btnPlay.SetActive(false);
            btnMore.SetActive(false);
        }

        // Each button is tested on its own rather than with else, so every hit check runs on every
        // tap.
        if (Input.GetMouseButtonDown(0))
        {
            if (Mybutton.HitChecker(btnPlay))
            {
              isBackToMainMenu = true;
                Debug.Log("Play");
                Application.LoadLevel(Application.loadedLevel + 1);
            }

            if (Mybutton.HitChecker(btnFeedback))
            {
                AGameUtils.SendFeedbackMail();
                Debug.Log("Feedback");
            }
            if (Mybutton.HitChecker(PrivacyPolicy))
            {
                Application.OpenURL("http://privacy-policy.example/");
            }
            if (Mybutton.HitChecker(btnMore))
            {
                AGameUtils.moreAppsLink();
                Debug.Log("More");
            }
        }
    }

    public void Yes()
    {
        Application.Quit();
    }

    /// <summary>
    /// Restores the three buttons hidden by the Escape handler.
    /// </summary>
    public void No()
    {
        dialogexit.SetActive(false);
        btnFeedback.SetActive(true);
        btnPlay.SetActive(true);
        btnMore.SetActive(true);
    }
}
