using UnityEngine;

/* This class controls the game manager object
 * It consists mainly of the setup scene function, which will set up the current level.
 * */
public class GameManager : MonoBehaviour {
    public static GameManager instance = null;
    public BoardManager boardScript;

    // Ensures only one gameobject for gamemanager exists.
    void Awake()
    {
        // The first GameManager to wake becomes the static instance. Later copies are destroyed.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        boardScript = GetComponent<BoardManager>();
        // This runs in Awake, so boardScript is set before Start methods such as Enemy.Start read
        // it.
        InitGame();
    }

    /* This function is called when the game first begins.
     * It starts the level setup process. */
    void InitGame()
    {
        boardScript.SetupScene();
    }

    // Update is called once per frame
    void Update () {
        
	}

    // Disables the game manager when the game is over.
    public void GameOver()
    {
        // This only stops this component's Update.
        enabled = false;
    }

}
