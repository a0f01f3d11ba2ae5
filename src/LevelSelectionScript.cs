/*
 * Builds the level menu from the saved OpenLevels count and loads a scene on tap. In Start, each
 * entry of Levels with an index at most OpenLevels gets its collider enabled and its sprite
 * hidden. In Update, a press casts a ray and loads the scene named after the hit collider, or the
 * previous build index when the back button is hit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour
{
    public GameObject backButton;
    public GameObject loading;
    public GameObject[] Levels;
    RaycastHit hit;
    Ray ray;

    //set range for open level count manuallyy
    [Range(0, 10)]
    int openLevels;

    void Awake()
    {
        MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
    }
    // Use this for initialization
    void Start()
    {
        MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
        // GetInt returns 0 when the key was never saved, so a first run enables only Levels[0].
        openLevels = PlayerPrefs.GetInt("OpenLevels");
        
        for (int i = 0; i < Levels.Length; i++)
        {

            if (i <= openLevels)
            {

                Levels[i].GetComponent<BoxCollider>().enabled = true;
                Levels[i].GetComponent<SpriteRenderer>().enabled = false;
            }

        }
    }

    void Update()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out hit))
            {
                
                if (hit.collider.gameObject != backButton)
                {
                    loading.SetActive(true);
                    // The scene is loaded by object name, so each level object's name must match a
                    // scene name.
                    Application.LoadLevel(hit.collider.name);
                }
                else
                {
                    Application.LoadLevel(Application.loadedLevel - 1);
                }
            }
        }
    }
}
