using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This object controls the behaviour of Picasso.
 * Picasso is the object that creates and 'throws' the weapons.
 * This version is for level 3, where picasso moves to the far side and turns red or yellow
 * depending on what object he picks up.*/
public class PicassoGuide3 : MonoBehaviour
{
    Transform carriedObject;
    Vector2 originalPosition;
    Transform oldParent;
    Vector2 oldPosition;
    Rigidbody2D body;
    public GameObject block;
    public GameObject idle;
    /// <summary>
    /// This radius is larger than in the other guides. The mask 512 still limits the search to
    /// layer 9.
    /// </summary>
    float pickUpDist = 10f;
    float timer = 5f; //controls how long picasso moves

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        originalPosition = transform.position;
    }

    // Allows picasso to move back to its original position over a time period.
    void Update()
    {
        if (Time.timeSinceLevelLoad > timer)
        {
            timer = Time.timeSinceLevelLoad + 5f;
            // If ChangeColor already ran, the block is already reparented and its scale undone.
            carriedObject.parent = oldParent;
            carriedObject = null;
            // Resetter deactivates the idle block, and Pickup reactivates it.
            idle.GetComponent<IdleBlock2>().Resetter();
            block.GetComponent<BlocksAnim3>().Resetter();
            body.MovePosition(originalPosition);

        }
    }

    // Attaches a block to picasso's transform position, and scales it up slightly.
    public void Pickup()
    {
        Collider2D[] hit = Physics2D.OverlapCircleAll(transform.position, pickUpDist, 512);
        float closestDist = Mathf.Infinity;
        for (int i = 0; i < hit.Length; i++)
        {
            float dist = (transform.position - hit[i].transform.position).sqrMagnitude;
            if (dist < closestDist)
            {
                // Only blocks whose x rounds to Picasso's x, within about 0.5, can be picked.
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
            oldPosition = carriedObject.localPosition;
            carriedObject.localPosition = new Vector3(0f, 1.5f, -4f);
        }
        // Activation must come before StartMoving, because a coroutine cannot start on an inactive
        // object.
        idle.SetActive(true);
        idle.GetComponent<IdleBlock2>().StartMoving();
        MovePickasso();
    }

    //Initalize moving to the far side.
    public void MovePickasso()
    {
        StartCoroutine(Movement(new Vector2(-2.33f, transform.position.y)));
    }

    //Coroutine finishes once it moves over a distance.
    IEnumerator Movement(Vector3 end)
    {
        var remainingDistance = (transform.position - end).sqrMagnitude;

        // 1.604 is a squared distance, so movement stops about 1.27 units short, as in the other
        // guides.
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

    //Changes the block's colour, based on what picasso has picked up.
    //Does not play the colour on the scene.
    public void ChangeColor()
    {
        carriedObject.localPosition = oldPosition;
        carriedObject.parent = oldParent;
        // This undoes the 0.05 scale-up from Pickup. It must run once per pickup.
        carriedObject.localScale -= new Vector3(0.05f, 0.05f, 0);
        block.GetComponent<BlocksAnim3>().turnOffParticles();
    }

}
