/*
 * Button handlers that page through four story panels, playing the button sound on each press.
 * OpenOne hides the menu's picasso object, exit button and exit text, and BackToMenu shows them
 * again from panel four.
 */
#pragma warning disable 0649

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {

    // Panels that control the story's display
    public GameObject one;
    public GameObject two;
    public GameObject three;
    public GameObject four;

    public GameObject exitButton;
    public GameObject exitText;

    // Button Sound
    public AudioSource menuButtonSound;

    public GameObject picasso;

    public void OpenOne() {
        menuButtonSound.Play();
        picasso.SetActive(false);
        exitButton.SetActive(false);
        exitText.SetActive(false);

        two.SetActive(false);
        one.SetActive(true);
    }

    /// <summary>
    /// Hides both neighbours, so this handler works as Next from panel one and as Back from panel
    /// three; the other handlers follow the same pattern.
    /// </summary>
    public void OpenTwo() {
        menuButtonSound.Play();
        one.SetActive(false);
        three.SetActive(false);
        two.SetActive(true);
    }

    public void OpenThree() {
        menuButtonSound.Play();
        two.SetActive(false);
        four.SetActive(false);
        three.SetActive(true);
    }

    public void OpenFour() {
        menuButtonSound.Play();
        three.SetActive(false);
        four.SetActive(true);
    }

    public void BackToMenu() {
        menuButtonSound.Play();
        four.SetActive(false);

        picasso.SetActive(true);
        exitButton.SetActive(true);
        exitText.SetActive(true);
    }
}
