/*
 * Falling block: from its spawn point it drops toward y 1, stopping early when a short downward
 * linecast meets layer 9, then joins its column's stack, or is destroyed if that column holds a
 * weapon. Each frame it tints its particles green while its column is empty and weapon-free, red
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blocks : MonoBehaviour
{

    public Vector3 pointB;

    public static float speed;
    BoxCollider2D boxCollider;
    ParticleSystem ps;
    SpriteRenderer opacity;
    bool color = true;
    private BoardManager boardManager;


    // Use this for initialization
    IEnumerator Start()
    {
        boardManager = GameManager.instance.boardScript;
        // speed is static and shared by all blocks; MoveObject reads it once when it begins.
        speed = 10f;
        opacity = GetComponent<SpriteRenderer>();
        ps = GetComponentInChildren<ParticleSystem>();
        boxCollider = GetComponent<BoxCollider2D>();
        Vector3 pointA = transform.position;
        pointB = new Vector3(pointA.x, 1f, 0f);
        yield return StartCoroutine(MoveObject(transform, pointA, pointB));
    }

    public void turnOnParticles()
    {
        ps.Play();
        opacity.color = new Color(1f, 1f, 1f, .75f);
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
        // With speed 10, i grows by a tenth of the elapsed seconds, so an unblocked fall takes
        // about ten seconds; a smaller speed shortens it.
        float rate = 1f / speed;
        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            // The test runs before the move, so a blocked block keeps its last position instead of
            // sinking into what it hit.
            if(CheckForCollisions())
            {
                break;
            }
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
        DoneMoving();
    }

    private void DoneMoving()
    {
        int position = Mathf.RoundToInt(transform.position.x);
        Stacks stack = boardManager.AccessStack(position);
        // With exactly one block below, this one is parented to it at local offset (0, 0.3, 1), on
        // top of it; this happens before the weapon check.
        if (stack.GetBlocks().Count == 1)
        {
            transform.parent = stack.GetBlocks()[0].transform;
            transform.localPosition = new Vector3(0f, 0.3f, 1.0f);
        }
        if (stack.HasWeapon())
        {
            Destroy(this.gameObject);
        }
        else
        {
            stack.AddBlockToStack(this.gameObject.GetComponent<Blocks>());
        }
    }

    bool CheckForCollisions()
    {
        // The own collider is off during the cast so the 0.5-unit downward line does not report
        // this block itself.
        boxCollider.enabled = false;
        RaycastHit2D hit = Physics2D.Linecast(transform.position, new Vector2(transform.position.x, transform.position.y - .5f), 1 << 9);
        boxCollider.enabled = true;
        if (hit.transform == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void Update()
    {
        int position = Mathf.RoundToInt(transform.position.x);
        Stacks stack = boardManager.AccessStack(position);
        if (stack.GetBlocks().Count == 0 && !stack.HasWeapon())
        {
            // The color flag remembers the last tint applied, so changeColor runs only when the
            // column state flips.
            if (!color)
            {
                color = true;
                changeColor(true);
            }
        }
        else
        {
            if (color)
            {
                color = false;
                changeColor(false);
            }
        }

    }

    public void DestroyBlock()
    {
        Destroy(this.gameObject);
    }

}
