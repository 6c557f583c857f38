using UnityEngine;
using UnityEngine.SceneManagement;

/* This class controls the game over screen, consists mainly of buttons functionality.*/
public class GameOver : MonoBehaviour
{
    private bool gameOver;
    private Scene initialLevel;
    private bool onlyDoOnce;
    private BoardManager boardManager;
    public GameObject[] gameOverMenu;
    public GameObject confirmation;
    public AudioSource intromusic;
    public AudioSource ingamemusic;
    public AudioSource gameoverjingle;
    public AudioSource buttons;
    public GameObject[] ropes;
    public GameObject[] buttonUI;

    //Sets scene
    private void Start()
    {
        // The scene is stored at Start so a restart reloads the same build index.
        initialLevel = SceneManager.GetActiveScene();
        boardManager = GameManager.instance.boardScript;
    }

    // To set the status of if game over is true or false.
    public void SetGameOver(bool tf)
    {
        // The menu swap happens in the next Update. Update still runs while Time.timeScale is 0.
        gameOver = tf;
        intromusic.Stop();
        ingamemusic.Stop();
        gameoverjingle.Play();
    }

    // Check for if game over is true + if it has been done once.
    // If true, deactivates all objects in the scene and activates game over screen objects.
    private void Update()
    {
        // onlyDoOnce is never cleared here. A scene reload gives a fresh component with it false.
        if (gameOver == true && onlyDoOnce == false)
        {
            foreach (GameObject rope in ropes)
            {
                rope.SetActive(false);
            }
            foreach (GameObject allobjects in boardManager.GetAllObjects())
            {
                // Destroyed balls compare equal to null in Unity, so they are skipped.
                if (allobjects != null)
                { allobjects.SetActive(false); }
            }
            foreach (GameObject over in gameOverMenu)
            {
                over.SetActive(true);
            }
            onlyDoOnce = true;
        }
    }

    // Quit application button
    public void QuitApplication()
    {
        buttons.Play();
        gameOver = false;
        // These buttons are hidden while the confirmation shows. BackToGameOver shows them again.
        foreach (GameObject ui in buttonUI)
        {
            ui.SetActive(false);
        }
        confirmation.SetActive(true);
    }

    // Go back to game over screen button
    public void BackToGameOver()
    {
        buttons.Play();
        confirmation.SetActive(false);
        foreach (GameObject ui in buttonUI)
        {
            ui.SetActive(true); ;
        }
        
    }

    // Restart level button
    public void RestartLevel()
    {
        buttons.Play();
        // Time.timeScale survives a scene load, so it is restored before loading.
        Time.timeScale = 1;
        foreach (GameObject rope in ropes)
        {
            rope.SetActive(true);
        }
        // Clearing the static instance lets the Loader in the loaded scene create a new
        // GameManager, which runs SetupScene again.
        GameManager.instance = null;
        SceneManager.LoadScene(initialLevel.buildIndex);
    }

    // Confirm quit button - goes back to start screen.
    public void ConfirmQuit()
    {
        Time.timeScale = 1;
        foreach (GameObject rope in ropes)
        {
            rope.SetActive(true);
        }
        GameManager.instance = null;
        buttons.Play();
        SceneManager.LoadScene("TitleScene");
    }
}
