/*
 * Guide block that falls to y -1.85 in about one second, then calls Pickup on the picasso object's
 * PicassoGuide3 and starts its particles; Resetter replays the fall from the stored start. The
 * hidden flag, true at first and flipped by TurnOnOrOff, makes the sprite and particle start
 * colors fully transparent in every color method instead of showing half or full opacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlocksAnim3 : MonoBehaviour
{
    BoxCollider2D boxCollider;
    ParticleSystem ps;
    SpriteRenderer opacity;
    Vector2 originalPosition;

    public Vector3 pointB;

    public static float speed;

    public GameObject picasso;

    bool hidden = true;

    public void TurnOnOrOff()
    {
        // Flipping hidden recolors nothing by itself; the new state shows on the next
        // turnOnParticles, turnOffParticles or changeColor call.
        hidden = !hidden;
    }



    // Use this for initialization
    IEnumerator Start()
    {
        speed = 1f;
        opacity = GetComponent<SpriteRenderer>();
        ps = GetComponentInChildren<ParticleSystem>();
        // Kept as a Vector2, so Reset returns the block at z 0.
        originalPosition = transform.position;
        boxCollider = GetComponent<BoxCollider2D>();
        pointB = new Vector3(transform.position.x, -1.85f, 0f);
        yield return StartCoroutine(MoveObject(transform, transform.position, pointB));
    }

    public void Resetter()
    {
        StartCoroutine(Reset());
    }

    public IEnumerator Reset()
    {
        // Each reset applies the current hidden state again, through changeColor and
        // turnOffParticles, before the fall restarts.
        changeColor(true);
        turnOffParticles();
        transform.position = originalPosition;
        yield return StartCoroutine(MoveObject(transform, transform.position, pointB));
    }


    public void turnOnParticles()
    {
        ps.Play();
        if (hidden)
        {
            opacity.color = new Color(1f, 1f, 1f, 0f);
        }
        else {
            opacity.color = new Color(1f, 1f, 1f, .5f);
        }
    }

    public void turnOffParticles()
    {
        ps.Stop();
        if (hidden)
        {
            opacity.color = new Color(1f, 1f, 1f, 0f);
        }
        else {
            opacity.color = new Color(1f, 1f, 1f, 1f);
        }
    }


    public void changeColor(bool tf)
    {
        var main = ps.main;
        if (tf)
        {
            if (hidden)
            {
                // The fourth argument is alpha, so hidden particles keep their hue but cannot be
                // seen.
                main.startColor = new Color(0f, 1f, 0f, 0);
            }
            else
            {
                main.startColor = new Color(0f, 1f, 0f);
            }
        }
        else if (hidden)
        {
            main.startColor = new Color(1f, 0f, 0f, 0);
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
        // speed 1 makes rate 1, so i reaches 1 after about one second.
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
        picasso.GetComponent<PicassoGuide3>().Pickup();
        turnOnParticles();
    }
}
