using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This object controls the behaviour of Picasso.
 * Picasso is the object that creates and 'throws' the weapons.
 * This version is for level 1, where picasso moves to the far side and turns red.*/
public class PicassoGuide1 : MonoBehaviour
{
    Transform carriedObject;
    Vector2 originalPosition;
    Transform oldParent;
    Rigidbody2D body;
    public GameObject block;
    float pickUpDist = 3f;
    /// <summary>
    /// timer is an absolute time since level load, first reached at 5 seconds.
    /// </summary>
    float timer = 5f; //controls how long picasso moves

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        originalPosition = transform.position;
    }

    // Allows picasso to move back to its original position over a time period.
    void Update()
    {
        // Every 5 seconds the carried block is released and Picasso is sent back. carriedObject
        // must be set by then.
        if (Time.timeSinceLevelLoad > timer)
        {
            timer = Time.timeSinceLevelLoad + 5f;
            carriedObject.parent = oldParent;
            // This undoes the 0.05 scale-up applied in Pickup.
            carriedObject.localScale -= new Vector3(0.05f, 0.05f, 0);
            carriedObject = null;
            block.GetComponent<BlocksAnim>().Resetter();
            body.MovePosition(originalPosition);

        }
    }

    // Attaches a block to picasso's transform position, and scales it up slightly.
    public void Pickup()
    {
        // The mask 512 only finds colliders on layer 9 within 3 units.
        Collider2D[] hit = Physics2D.OverlapCircleAll(transform.position, pickUpDist, 512);
        float closestDist = Mathf.Infinity;
        for (int i = 0; i < hit.Length; i++)
        {
            // The squared distance keeps the same order as the real distance without a square
            // root.
            float dist = (transform.position - hit[i].transform.position).sqrMagnitude;
            if (dist < closestDist)
            {
                // Only blocks whose x is within about 0.5 of Picasso's x count. For example, an
                // offset of 0.4 rounds to 0 and is taken, while 0.6 rounds to 1 and is skipped.
                int horizontalAxis = Mathf.RoundToInt(transform.position.x - hit[i].transform.position.x);
                if (horizontalAxis == 0)
                {
                    carriedObject = hit[i].transform;
                    closestDist = dist;
                }
            }
        }

        if (carriedObject != null)
        {
            carriedObject.localScale += new Vector3(0.05f, 0.05f, 0);
            oldParent = carriedObject.parent;
            carriedObject.parent = transform;
            // The block sits 1.5 units above Picasso while carried.
            carriedObject.localPosition = new Vector3(0f, 1.5f, -4f);
        }
        MovePickasso();
    }

    //Initalize moving to the far side.
    public void MovePickasso()
    {
        // Only x changes, so Picasso moves horizontally.
        StartCoroutine(Movement(new Vector2(-4.81f, transform.position.y)));
    }

    //Coroutine finishes once it moves over a distance.
    IEnumerator Movement(Vector3 end)
    {
        var remainingDistance = (transform.position - end).sqrMagnitude;

        // 1.604 is a squared distance, so movement stops about 1.27 units short of the target.
        while (remainingDistance > 1.604f)
        {
            // This moves 2 units per second in scaled time through the rigidbody.
            Vector3 newPosition = Vector3.MoveTowards(body.position, end, 2f * Time.deltaTime);
            body.MovePosition(newPosition);
            remainingDistance = (transform.position - end).sqrMagnitude;
            yield return null;
        }
        ChangeColor();
    }

    //Changes the block's colour, based on what picasso has picked up (in this scene, only need to turn red).
    public void ChangeColor()
    {
        block.GetComponent<BlocksAnim>().changeColor(false);
    }

}
