using UnityEngine;

/* This class controls the loading in of the game manager screen.
 * */

public class Loader : MonoBehaviour
{
    public GameObject gameManager;                  // Reference to the gameMAnager object

    // Ensure only one instance of the game object exists
    void Awake()
    {
        // This only spawns a manager when none is registered. The restart and quit buttons clear
        // the instance so a reload spawns one.
        if (GameManager.instance == null)
        {
            Instantiate(gameManager);
        }
    }
}
