/*
 * Loading screen that sets a windowed 1200 by 960 size, cycles the dots text every half second and
 * loads "TitleScene" after six seconds. It also keeps the window at 5:4 in the same way as
 * UIManager.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager0 : MonoBehaviour {
    public Text dots;
    public Text resolution;


    // Use this for initialization
    private void Start () {
        Screen.fullScreen = false;
        // 1200 × 0.8 = 960, so this size already passes the ratio check in LateUpdate.
        Screen.SetResolution(1200, 960, false);
    }
    
    // Update is called once per frame
    private float nextUpdate = .5f;
    private void Update () {
        if(Time.timeSinceLevelLoad >= nextUpdate) {

            nextUpdate = Time.timeSinceLevelLoad + .5f; 
            // The dots cycle "", ".", "..", "...", then back to empty.
            if(dots.text == "...") {
                dots.text = string.Empty;
            } else {
                dots.text += ".";
            }
            
        }
        // Checked every frame, apart from the dot timer, once more than six seconds have passed
        // since the scene loaded.
        if(Time.timeSinceLevelLoad > 6f) {
            SceneManager.LoadScene("TitleScene");
        }
    }

    private bool isReseting;
    private int lastWidth = Screen.width;
        
    /// <summary>
    /// If the width changed since the last resize, the height follows it; otherwise the width
    /// follows the height. isReseting stops a second resize while one is still running.
    /// </summary>
    private void LateUpdate() {
        // Not dumb at all; temporary fix to black bars not going away
        float width = Screen.width;
        float height = Screen.height;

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
    /// Toggles fullScreen and requests the corrected windowed size, then waits half a second before
    /// another resize may start.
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
