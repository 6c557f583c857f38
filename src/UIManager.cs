/*
 * Menu button handlers: story panels intro and one to four, credits, an exit confirmation, and the
 * loading of "Intro Scene" or quitting, each after the button sound has finished. Showing panel
 * three also calls TurnOnOrOff on block and hides the sprites and particles in animations; opening
 * the intro makes the same call and shows them again. Separately, LateUpdate checks every frame
 * that the window is 5:4 and starts a SetResolution coroutine when it is not, with isReseting
 * holding off further ones for half a second.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    // Panels that control the story's display
    public GameObject intro;
    public GameObject one;
    public GameObject two;
    public GameObject three;
    public GameObject four;

    // Panels that control the credits, quiting button, and back to menu
    public GameObject credits;
    public GameObject exit;
    public GameObject exitButton;
    public GameObject exitText;

    // Button Sound
    public AudioSource menuButtonSound;

    public GameObject picasso;

    // For the story images animation
    public GameObject block;
    public GameObject[] animations;

    /// <summary>
    /// Reached through OpenThree. Alpha 0 on every sprite and particle start colour hides the
    /// animations while panel three is up.
    /// </summary>
    private void SetInactive() {
        block.GetComponent<BlocksAnim3>().TurnOnOrOff();

        foreach(GameObject element in animations) {
            element.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);

            if(element.GetComponentInChildren<ParticleSystem>() != null) {
                var main = element.GetComponentInChildren<ParticleSystem>().main;
                main.startColor = new Color(107, 255, 64, 0);
            }
        }
        
        three.SetActive(true);
    }

    /// <summary>
    /// Gives the particles full alpha back and sets the sprites' alpha above zero before showing
    /// the intro panel.
    /// </summary>
    private void ReActivate() {
        block.GetComponent<BlocksAnim3>().TurnOnOrOff();

        foreach(GameObject element in animations) {
            element.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 180);
            
            if(element.GetComponentInChildren<ParticleSystem>() != null) {
                var main = element.GetComponentInChildren<ParticleSystem>().main;
                main.startColor = new Color(107 / 255f, 1f, 64 / 255f, 1f);
            }
        }
        
        intro.SetActive(true);
    }

    /// <summary>
    /// Hides panel three as well, so this also serves as the way back from it.
    /// </summary>
    public void OpenIntro() {
        menuButtonSound.Play();
        picasso.SetActive(false);
        three.SetActive(false);
        ReActivate();
    }

    public void OpenOne() {
        menuButtonSound.Play();
        intro.SetActive(false);
        two.SetActive(false);
        one.SetActive(true);
    }

    public void OpenTwo() {
        menuButtonSound.Play();
        one.SetActive(false);
        three.SetActive(false);
        two.SetActive(true);
    }

    public void OpenThree() {
        menuButtonSound.Play();
        intro.SetActive(false);
        SetInactive();
    }

    public void OpenFour() {
        menuButtonSound.Play();
        three.SetActive(false);
        four.SetActive(true);
    }

    /// <summary>
    /// Covers panels three and four, credits and the exit confirmation, then shows the menu items
    /// again.
    /// </summary>
    public void BackToMenu() {
        menuButtonSound.Play();
        three.SetActive(false);
        four.SetActive(false);
        credits.SetActive(false);

        exit.SetActive(false);
        picasso.SetActive(true);
        exitButton.SetActive(true);
        exitText.SetActive(true);
    }

    public void ConfirmExit() {
        menuButtonSound.Play();
        exitButton.SetActive(false);
        exitText.SetActive(false);

        picasso.SetActive(false);
        exit.SetActive(true);
    }

    public void LaunchCredits() {
        menuButtonSound.Play();
        picasso.SetActive(false);
        credits.SetActive(true);
    }

    public void ExitGame() {        
        StartCoroutine(WaitUntilButtonSound(true));
    }

    public void LoadScene() {
        StartCoroutine(WaitUntilButtonSound(false));
    }

    private IEnumerator WaitUntilButtonSound(bool quitting) {
        menuButtonSound.Play();
        // WaitWhile rechecks isPlaying every frame, so the click is heard to the end before the
        // scene changes or the application quits.
        yield return new WaitWhile(() => menuButtonSound.isPlaying);

        if(!quitting) {
            SceneManager.LoadScene("Intro Scene");
        } else {
            Application.Quit();
        }
    }


    /// <summary>
    /// True while a SetResolution coroutine is running; it stops LateUpdate from starting another
    /// one.
    /// </summary>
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

        // The window must be 5:4 (1.25, such as 1200 by 960), to the whole pixel: its height is 4/5
        // of its width, rounded as SetResolution rounds it. If the width changed, the height is
        // derived from it; otherwise the width is derived from the height.
        if(Mathf.RoundToInt(width * .8f) != height) {
            if(!isReseting) {
                if(Screen.width != lastWidth) {
                    StartCoroutine(SetResolution(true));
                    // Updated after the coroutine starts, so later frames with this width take the
                    // height-driven branch.
                    lastWidth = Screen.width;
                } else {
                    StartCoroutine(SetResolution(false));
                }
            }
        }
    }

    /// <summary>
    /// Toggles fullScreen and requests a windowed size of the right ratio. For example, 1000 by 700
    /// becomes 1000 by 800 when the width changed, and otherwise Round(700 × 1.25) = 875 by 700.
    /// </summary>
    private IEnumerator SetResolution(bool width) {
        isReseting = true;

        Screen.fullScreen = !Screen.fullScreen;

        if(width) {
            Screen.SetResolution(Screen.width, Mathf.RoundToInt(Screen.width * .8f), false);
        } else {
            Screen.SetResolution(Mathf.RoundToInt(Screen.height * 1.25f), Screen.height, false);
        }

        // Half a second for the window to settle before the ratio check may start another resize.
        yield return new WaitForSeconds(.5f);

        isReseting = false;
    }
}
