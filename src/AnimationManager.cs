/*
 * Keeps the window at 5:4: each late update compares the sizes and, when they are off, resizes
 * through a coroutine that blocks new attempts for half a second.
 */
using UnityEngine;
using System.Collections;

public class AnimationManager : MonoBehaviour
{
    bool isReseting=false;
    int lastWidth = Screen.width;
    void LateUpdate()
    {
        float width = Screen.width;
        float height = Screen.height;
        // The sizes are whole pixels, so the window counts as 5:4 when its height is 4/5 of its
        // width, rounded as SetResolution rounds it.
        if (Mathf.RoundToInt(width * .80f) != height)
        {

            if (!isReseting)
            {
                // If the width differs from the last recorded one, height follows width (1000 wide
                // gives 800); otherwise width follows height (600 high gives 750).
                if (Screen.width != lastWidth)
                {
                    StartCoroutine(SetResolution(true));
                    lastWidth = Screen.width;
                }
                else
                {
                    StartCoroutine(SetResolution(false));
                }
            }
        }
    }
    IEnumerator SetResolution(bool width)
    {
        isReseting = true;
        Screen.fullScreen = !Screen.fullScreen;
        if (width)
        {
            Screen.SetResolution(Screen.width, Mathf.RoundToInt(Screen.width * .80f), false);
        }
        else
        {
            Screen.SetResolution(Mathf.RoundToInt(Screen.height * 1.25f), Screen.height, false);
        }
        yield return new WaitForSeconds(.5f);
        isReseting = false;
    }
}
