using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This Class controls the behaviour of a ball.
 * A ball can only move up or down.
 * The ball moves down towards the buttons. If it hits a weapon, it is
 * destroyed and counted as killed. */
public class Enemy : MonoBehaviour
{
    public Vector3 pointB;
    private BoxCollider2D boxCollider;
    public static float speed;
    public GameObject EnemyDeath;
    private BoardManager boardManager;
    private string killedBy = "Roller";

    // Get board manager, find point to travel to. Passes that point to the
    // MoveObject function to move the ball.
    IEnumerator Start()
    {
        boardManager = GameManager.instance.boardScript;
        // speed is static, so every ball's Start resets it to 35 for all balls at once. At 35 the
        // rate is 1/35 per second, so a full trip takes 35 seconds of scaled time.
        speed = 35f;
        boxCollider = GetComponent<BoxCollider2D>();
        Vector3 pointA = transform.position;
        // The end point keeps the lane's x, so the ball only travels vertically to y 3.9.
        pointB = new Vector3(pointA.x, 3.9f, 0);
        yield return StartCoroutine(MoveObject(transform, pointA, pointB));
    }

    /* As long as there is no collision, the ball continues moving down.
     * When there is a collision, or when the ball reaches the end,
     * the DoneMoving function is called. */
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos)
    {
        float i = 0.0f;
        float rate = 1.0f / speed;
        bool hit = false;
        while (i < 1.0f)
        {
            // Progress uses scaled time, so Time.timeScale 0 (pause or game over) freezes the
            // ball.
            i += Time.deltaTime * rate;
            // Collision is checked before moving, so on a hit the ball stays where it was last
            // frame.
            if (CheckForCollisions())
            {
                hit = true;
                break;
            }
            // Lerp clamps i to 1, so overshooting on the last frame lands exactly on endPos.
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }

        // hit is false only when the ball reached the end point with nothing in its way.
        DoneMoving(hit);
    }

    // For when the player activates a ball with a weapon.
    // Sets it's killedBy to the weapon used.
    public void SetKilledBy(string weapon)
    {
        killedBy = weapon;
    }

    /* If a collision happened, a death object is created at the ball's
     * position and animated by the weapon that killed it. The ball is then
     * destroyed and the boardmanager is told that an enemy was killed.
     * Else, the ball has reached the end and the game is over. */
    public void DoneMoving(bool hit)
    {
        if (hit)
        {
            GameObject enemeyDeath = Instantiate(EnemyDeath, this.transform.position, Quaternion.identity);
            // killedBy must match an Animator bool parameter on the death prefab. It defaults to
            // "Roller".
            enemeyDeath.GetComponent<Animator>().SetBool(killedBy, true);
            // Destroy takes effect at the end of the frame, so EnemyKilled below still runs.
            Destroy(gameObject);
            boardManager.EnemyKilled();
        }
        else
        {
            Time.timeScale = 0;
            // This requires an active object tagged GameOver with a GameOver component. Otherwise
            // Find returns null.
            GameObject gameOver = GameObject.FindGameObjectWithTag("GameOver");
            gameOver.GetComponent<GameOver>().SetGameOver(true);
        }
    }

    // To prevent constant collision with the walls and block, checking for collision
    // uses linecast between current position and 0.2 units below.
    private bool CheckForCollisions()
    {
        // The ball's own collider is switched off so the linecast cannot hit the ball itself.
        boxCollider.enabled = false;
        // The mask 1024 only tests layer 10. The check reaches 0.2 units along negative y.
        RaycastHit2D hit = Physics2D.Linecast(transform.position, new Vector2(transform.position.x, transform.position.y - .2f), 1024);
        boxCollider.enabled = true;
        // Other balls never stop a ball. Any other tagged hit counts as a kill and keeps the
        // current killedBy.
        if (hit.transform == null || hit.transform.gameObject.tag == "Enemy")
        {
            return false;
        }
        if (hit.transform.gameObject.tag == "Bomb")
        {
            killedBy = "Bomb";
            hit.transform.gameObject.GetComponent<Ammo>().Explode();
        }
        else if (hit.transform.gameObject.tag == "Powder")
        {
            killedBy = "Powder";
            hit.transform.gameObject.GetComponent<Ammo>().Splatter();
        }

        // A pencil is removed at once. Bomb and powder stay for one second after Explode or
        // Splatter is called.
        if (hit.transform.gameObject.tag == "Pencil")
        {
            killedBy = "Pencil";
            Destroy(hit.transform.gameObject);
        }
        else if (hit.transform.gameObject.tag == "Bomb" || hit.transform.gameObject.tag == "Powder")
        {
            Destroy(hit.transform.gameObject, 1);
        }
        return true;
    }

}
