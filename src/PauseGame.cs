using UnityEngine;
using UnityEngine.SceneManagement;

/* This class controls the pausing and unpausing of the game.
 * Consists mainly of button functionality.*/
public class PauseGame : MonoBehaviour
{
    public bool gamePaused;
    public GameObject pauseMenu;
    public GameObject pauseButton;
    public GameObject controlMenu;
    public GameObject confirmation;
    public GameObject restartConfirmation;
    public AudioSource splat;
    public AudioSource ingame;
    public AudioSource intromusic;
    public AudioSource buttons;
    public AudioSource newWeapon;

    //Plays a sound when a picasso object is instantiated.
    public void PlayWeapon()
    {
        newWeapon.Play();
    }

    //Plays a sound when objects are destroyed.
    public void PlaySplat()
    {
        splat.Play();
    }

    /* Check if the escape button is pressed.
     * If the game is not already paused, then pause it and play the pause menu.
     * If it is already paused, then unpause and continue with the game.*/
    void Update()
    {
        {
            // "Cancel" is an Input Manager button. This still fires while Time.timeScale is 0.
            if (Input.GetButtonDown("Cancel"))
            {
                buttons.Play();
                if (!gamePaused)
                {
                    // Pausing divides by 3 and every unpause multiplies by 3. The two must stay
                    // paired, for example 0.9 becomes 0.3 and then 0.9 again.
                    ingame.volume /= 3;
                    intromusic.volume /= 3;
                    pauseButton.SetActive(false);
                    // Time.timeScale 0 freezes all movement driven by Time.deltaTime.
                    Time.timeScale = 0;
                    gamePaused = true;
                    pauseMenu.SetActive(true);
                }
                else
                {
                    ingame.volume *= 3;
                    intromusic.volume *= 3;
                    // The control menu and the confirmations are hidden too, so Escape can unpause
                    // from those screens.
                    controlMenu.SetActive(false);
                    confirmation.SetActive(false);
                    restartConfirmation.SetActive(false);
                    pauseMenu.SetActive(false);
                    gamePaused = false;
                    Time.timeScale = 1;
                    pauseButton.SetActive(true);
                }
            }
        }
    }

    // Sets the control menu and not the pause menu.
    public void ControlMenu()
    {
        buttons.Play();
        pauseMenu.SetActive(false);
        controlMenu.SetActive(true);
    }

    // Go back to pause menu button
    public void BackToPause()
    {
        buttons.Play();
        controlMenu.SetActive(false);
        restartConfirmation.SetActive(false);
        confirmation.SetActive(false);
        pauseMenu.SetActive(true);
    }

    // Unpause button
    public void UnpauseGame()
    {
        buttons.Play();
        // This must undo exactly one earlier division by 3.
        ingame.volume *= 3;
        intromusic.volume *= 3;
        pauseMenu.SetActive(false);
        gamePaused = false;
        Time.timeScale = 1;
        pauseButton.SetActive(true);
    }

    // Pause game button
    public void PausedGame()
    {
        buttons.Play();
        // This mirrors the Escape branch. Each call divides the volume by 3 again.
        ingame.volume /= 3;
        intromusic.volume /= 3;
        pauseButton.SetActive(false);
        Time.timeScale = 0;
        gamePaused = true;
        pauseMenu.SetActive(true);
    }

    // Quit application button
    public void QuitApplication()
    {
        // This only shows the confirmation panel. Leaving the scene happens from that panel.
        buttons.Play();
        pauseMenu.SetActive(false);
        confirmation.SetActive(true);
    }

    // Restart level button
    public void RestartConfirm()
    {
        buttons.Play();
        pauseMenu.SetActive(false);
        restartConfirmation.SetActive(true);
    }
}
