using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This class controls the behaviour of the idle blocks
 * Used in Level 2 for Ralph the block saver.
 * */
public class IdleBlock : MonoBehaviour
{
    private Vector2 originalPosition;
    public Vector3 pointB;
    public static float speed;
    public GameObject picasso;

    // Set this block's transform and position setiings.
    void Start()
    {
        // x is forced to 2.695 and y raised by 1 before originalPosition is stored, so Resetter
        // returns to this adjusted spot.
        transform.position = new Vector2(2.695f, transform.position.y + 1);
        // speed is static and shared by all IdleBlocks. A rate of 1/1.7 makes the trip take about
        // 1.7 seconds.
        speed = 1.7f;
        originalPosition = transform.position;
        pointB = new Vector3(transform.position.x, -.645f, 0);
    }

    // Used to know when to start moving this idle block.
    public void StartMoving()
    {
        // The block must be active, because a coroutine cannot start on an inactive object.
        StartCoroutine(Starter());
    }

    // Starter coroutine for when to start moving this object
    IEnumerator Starter()
    {
        yield return StartCoroutine(MoveObject(transform, transform.position, pointB));
    }

    // Reset this block's position and set it to not active.
    public void Resetter()
    {
        // Deactivating the object also stops any running move coroutine.
        transform.position = originalPosition;
        gameObject.SetActive(false);
    }

    // Moves it from one point to another in a linear interpolation manner.
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos)
    {
        float i = 0.0f;
        float rate = 1.0f / speed;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            // Lerp clamps i to 1, so the block ends exactly on pointB.
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }
}
