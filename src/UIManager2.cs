/*
 * Countdown screen that shows "Starting in: 15", plays a tick and counts down once per second,
 * then clears GameManager.instance and loads "MainScene". Skip does the same at once. It also
 * keeps the window at 5:4 in the same way as UIManager.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager2 : MonoBehaviour {
    public Text startTime;
    public GameObject blockFalling;
    public GameObject Pickasso;

    public AudioSource countdownSound;

    // Use this for initialization
    private int countdown = 15;
    
    private void Start () {
        startTime.text = "Starting in: " + countdown;
    }
    
    public void Skip() {
        // Player and Stacks read GameManager.instance.boardScript, so MainScene must set the
        // instance again before they run.
        GameManager.instance = null;
        SceneManager.LoadScene("MainScene");
    }

    // Update is called once per frame
    private void Update () {
        // nextUpdate starts at 1, so ticks fall at about 1, 2, … seconds, and the count goes from
        // 15 to 0 in fifteen ticks.
        if(Time.timeSinceLevelLoad >= nextUpdate) {
            countdownSound.Play();

            nextUpdate = Time.timeSinceLevelLoad + 1.0f; 
            
            countdown--;
            startTime.text = "Starting in: " + countdown;
            
        }

        // Checked every frame, so the scene load follows the tick that reaches zero.
        if(countdown == 0) {
            GameManager.instance = null;
            SceneManager.LoadScene("MainScene");
        }
    }

    private float nextUpdate = 1.0f;
    
    private bool isReseting;

    /// <summary>
    /// Width seen at the last width-driven resize; a different current width means the user changed
    /// the width.
    /// </summary>
    private int lastWidth = Screen.width;

    private void LateUpdate() {
        // Not dumb at all; temporary fix to black bars not going away
        float width = Screen.width;
        float height = Screen.height;

        // A width change makes the height follow it; otherwise the width follows the height, and
        // isReseting blocks overlapping resizes.
        if(Mathf.RoundToInt(width * .8f) != height) {
            if(!isReseting) {
                if(Screen.width != lastWidth) {
                    StartCoroutine(SetResolution(true));
                    lastWidth = Screen.width;
                } else {
                    StartCoroutine(SetResolution(false));
                }
            }
        }
    }

    /// <summary>
    /// Toggles fullScreen, requests a windowed 5:4 size, and clears isReseting after half a second.
    /// </summary>
    private IEnumerator SetResolution(bool width) {
        isReseting = true;

        Screen.fullScreen = !Screen.fullScreen;

        if(width) {
            Screen.SetResolution(Screen.width, Mathf.RoundToInt(Screen.width * .8f), false);
        } else {
            Screen.SetResolution(Mathf.RoundToInt(Screen.height * 1.25f), Screen.height, false);
        }

        yield return new WaitForSeconds(.5f);

        isReseting = false;
    }
}
