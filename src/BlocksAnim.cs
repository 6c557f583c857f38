/*
 * Scripted block that falls from where it was placed to y -1.11 in about one second, then calls
 * Pickup on the picasso object's PicassoGuide1 and shows its particles at half sprite opacity.
 * Resetter replays the same fall from the saved start with particles off and the particle color
 * set back to green.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlocksAnim : MonoBehaviour
{
    BoxCollider2D boxCollider;
    ParticleSystem ps;
    SpriteRenderer opacity;
    Vector2 originalPosition;

    public Vector3 pointB;

    public static float speed;

    public GameObject picasso;


    // Use this for initialization
    IEnumerator Start()
    {
        speed = 1f;
        opacity = GetComponent<SpriteRenderer>();
        ps = GetComponentInChildren<ParticleSystem>();
        // Stored as a Vector2, so after a reset the block's z is 0 whatever z it started with.
        originalPosition = transform.position;
        boxCollider = GetComponent<BoxCollider2D>();
        pointB = new Vector3(transform.position.x, -1.11f, 0f);
        // pointB keeps the start x, so the fall is straight down; Reset reuses the same target.
        yield return StartCoroutine(MoveObject(transform, transform.position, pointB));
    }

    public void Resetter()
    {
        StartCoroutine(Reset());
    }

    public IEnumerator Reset()
    {
        // Undoes what DoneMoving set (particles on, half opacity) before teleporting back and
        // falling again.
        changeColor(true);
        turnOffParticles();
        transform.position = originalPosition;
        yield return StartCoroutine(MoveObject(transform, transform.position, pointB));
    }


    public void turnOnParticles()
    {
        ps.Play();
        opacity.color = new Color(1f, 1f, 1f, .5f);
    }

    public void turnOffParticles()
    {
        ps.Stop();
        opacity.color = new Color(1f, 1f, 1f, 1f);
    }


    public void changeColor(bool tf)
    {
        var main = ps.main;
        if (tf)
        {
            main.startColor = new Color(0f, 1f, 0f);
        }
        else
        {
            main.startColor = new Color(1f, 0f, 0f);
        }
    }

    public void EnableCollider()
    {
        boxCollider.enabled = true;
    }

    public void DisableCollider()
    {
        boxCollider.enabled = false;
    }

    public string GetTag()
    {
        return this.gameObject.tag;
    }


    //Co-routine for moving units from one space to next
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos)
    {
        float i = 0f;
        // speed 1 gives rate 1, so i reaches 1 after about one second of frames.
        float rate = 1f / speed;
        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
        DoneMoving();
    }

    private void DoneMoving()
    {
        picasso.GetComponent<PicassoGuide1>().Pickup();
        turnOnParticles();
    }
}
