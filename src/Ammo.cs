/*
 * Projectile that registers itself with the board stack of its rounded x column, flies straight up
 * when Fire is called and destroys itself on arrival. Explode and Splatter set the shared paused
 * flag to halt that flight, start an animation and kill enemy-tagged colliders in a circle or a
 * row-wide strip, returning how many died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ammo : MonoBehaviour {

    public Vector3 pointB;

    public float speed = 20f;
    private Animator animator;
    private BoxCollider2D boxCollider;
    private bool paused;

    private BoardManager boardManager;

    // Use this for initialization
    void Start() {
        boardManager = GameManager.instance.boardScript;
        animator = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();
        // The column is the rounded x, so x 3.4 registers with stack 3; an index outside the
        // stacks array throws inside AccessStack.
        int position = Mathf.RoundToInt(transform.position.x);
        boardManager.AccessStack(position).SetWeapon(gameObject.GetComponent<Ammo>());
        
    }

    public void EnableCollider()
    {
        boxCollider.enabled = true;
    }

    public void DisableCollider()
    {
        boxCollider.enabled = false;
    }

    //Co-routine for moving units from one space to next
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos)
    {
        // Progress i rises by half the elapsed seconds each frame, so a trip lasts about two
        // seconds whatever the distance; Lerp clamps i above 1, so the last frame lands on endPos.
        float i = 0f;
        float rate = 0.5f;
        while (i < 1f)
        {
            // While paused the loop only yields, so i and the position stay frozen; nothing in
            // this class clears paused.
            while (paused)
            {
                yield return null;
            }
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
        DoneMoving();
    }

    private void DoneMoving()
    {
        Destroy(this.gameObject);
        
    }

    public void Fire()
    {
        Vector3 pointA = transform.position;
        pointB = new Vector3(pointA.x, 21.4f, 0f);
        StartCoroutine(MoveObject(transform, pointA, pointB));

    }

    public int Explode()
    {
        paused = true;
        animator.SetBool("explosion", true);
        // 1 << 10 limits the overlap to colliders on layer 10 within radius 2.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 2f, 1 << 10);
        int enemiesKilled = 0;
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].transform.gameObject.tag == "Enemy")
            {
                enemiesKilled++;
                hitColliders[i].transform.gameObject.GetComponent<Enemy>().SetKilledBy("Bomb");
                hitColliders[i].transform.gameObject.GetComponent<Enemy>().DoneMoving(true);
            }
        }
        return enemiesKilled;
    }

    public int Splatter()
    {
        paused = true;
        animator.SetBool("expand", true);
        // The box spans x 0 to 9 at the ammo's height ±0.3, e.g. y 5 gives corners (0, 4.7) and
        // (9, 5.3), sweeping the whole row.
        Vector2 p1 = new Vector2(0, transform.position.y - 0.3f);
        Vector2 p2 = new Vector2(9, transform.position.y + 0.3f);
        Collider2D[] hitColliders = Physics2D.OverlapAreaAll(p1, p2, 1 << 10);
        int enemiesKilled = 0;
        for (int i=0; i < hitColliders.Length; i++)
        {
            if(hitColliders[i].transform.gameObject.tag=="Enemy")
            {
                enemiesKilled++;
                hitColliders[i].transform.gameObject.GetComponent<Enemy>().SetKilledBy("Powder");
                hitColliders[i].transform.gameObject.GetComponent<Enemy>().DoneMoving(true);
            }
        }
        return enemiesKilled;
    }
}
