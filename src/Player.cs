/*
 * Moves the player one whole column at a time along x, from 0 to 8, and lets it lift, carry, put
 * down or destroy what stands in its column. The column index is always the player's x rounded to
 * an int, and it is looked up through the board's AccessStack. Pickup parents the nearest matching
 * collider to the player and takes the column's Stacks data: either its live block list or its
 * Ammo. Drop either gives that list back to the column now under the player or fires the weapon.
 * carriedObject, carriedObjectIsWeapon, blocks and weapon together describe what is held, and all
 * four are reset after every drop or destroy.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    private Rigidbody2D body;
    private Animator animator;
    public LayerMask blockingLayer;
    private int originalStack;
    /// <summary>
    /// Held object, parented to the player; null means empty-handed, and Update only calls Pickup
    /// while it is null.
    /// </summary>
    private Transform carriedObject;
    /// <summary>
    /// Set only when a weapon is lifted; it picks the branch Drop takes.
    /// </summary>
    private bool carriedObjectIsWeapon;
    private Ammo weapon;
    /// <summary>
    /// Radius of the overlap search in Pickup; only hits in the player's own column are kept from
    /// it.
    /// </summary>
    private float pickUpDist = 3f;
    private Vector3 originalScale;
    private Transform parent;
    public float runSpeed = 10f;
    /// <summary>
    /// The column's own list object taken in Pickup. Drop hands this same object back to a column,
    /// so afterwards it is replaced with a new list instead of being emptied.
    /// </summary>
    public List<Blocks> blocks = new List<Blocks>(); 
    private BoardManager boardManager;
    // The slide under way; a new one stops it, so that two never move the body at once.
    private Coroutine movement;

    public AudioSource mainTheme;
    public AudioSource intro;
    public AudioSource moving;
    public AudioSource pick;
    public AudioSource loadCannon;
    public AudioSource breakBlock;

    // Use this for initialization
    private void Start () {
        // GameManager.instance and its boardScript must already exist when Start runs, since every
        // column lookup goes through this reference.
        boardManager = GameManager.instance.boardScript;

        animator = GetComponent<Animator>();
        body = GetComponent<Rigidbody2D>();

        // Gravity is off and rotation frozen, so the dynamic body changes position only through
        // Movement.
        body.freezeRotation = true;
        body.bodyType = RigidbodyType2D.Dynamic;
        body.gravityScale = 0f;

        StartCoroutine(Sounds());
    }

    /// <summary>
    /// Polls once per frame until the intro clip stops, then starts the main theme.
    /// </summary>
    private IEnumerator Sounds() {
        intro.Play();
        while(intro.isPlaying) {
            yield return null;
        }

        mainTheme.Play();
    }

    // Update is called once per frame
    private void Update () {
        // This is true when the player presses the RIGHT arrow key
        if (Input.GetKeyDown("right")) {
            // Rounding the position makes a press count from the nearest column. From 3.4, partway
            // from column 3 to 4, the target is Round(4.4) = 4, so pressing again before x passes
            // 3.5 does not skip a column.
            if(Mathf.RoundToInt(transform.position.x) < 8) {
                // Add 1 to the players X value
                float xValue = Mathf.Round(transform.position.x + 1);
                moving.Play();
                // Move the player
                if(movement != null) StopCoroutine(movement);
                movement = StartCoroutine(Movement(new Vector2(xValue, transform.position.y)));
            }
        } else if (Input.GetKeyDown("left")) {
            // The mirror of the right-hand case: at column 0 or any x that rounds to 0, the press
            // is ignored.
            if(Mathf.RoundToInt(transform.position.x) > 0) {
                // Subtract 1 from the players X value
                float xValue = Mathf.Round(transform.position.x -1);
                moving.Play();

                // Move the player
                if(movement != null) StopCoroutine(movement);
                movement = StartCoroutine(Movement(new Vector2(xValue, transform.position.y)));
            }
        } else if (Input.GetKeyDown("space")) {
            int stackAddress = Mathf.RoundToInt(transform.position.x);
            Stacks stack = boardManager.AccessStack(stackAddress);

            // A held weapon can always be dropped, which fires it. Blocks go down only onto a
            // column with no blocks and no weapon; with empty hands, a weapon in the column is
            // taken before blocks.
            if(carriedObject != null) {  
                if(carriedObjectIsWeapon) {
                    Drop();
                } else if(stack.GetBlocks().Count == 0 && !stack.HasWeapon()) {
                    Drop();
                }
            } else if(stack.HasWeapon()) {
                carriedObjectIsWeapon = true;
                // The weapon search uses layer 10 and the block search layer 9; Pickup tells the
                // two cases apart by this exact mask value.
                Pickup(1 << 10);
            } else if(stack.GetBlocks().Count != 0) {
                Pickup(1 << 9);
            }
        } else if(Input.GetKeyDown("down") && carriedObject != null) {
            // Destroys the held object outright and clears the same state that Drop clears,
            // without touching any column.
            breakBlock.Play();
            Destroy(carriedObject.gameObject);
            carriedObjectIsWeapon = false;
            blocks = null;
            blocks = new List<Blocks>();
            weapon = null;
            carriedObject = null;
            animator.SetBool("hasBlock", false);
            animator.SetBool("hasObject", false);
        }
    }

    private void LaunchWeapon() {
        int stackAddress = Mathf.RoundToInt(transform.position.x);
        Stacks stack = boardManager.AccessStack(stackAddress);

        if(stack.HasWeapon()) {
            stack.Fire();
        }
    }

    private void Drop() {
        // Unparented first, so the position and scale set below are no longer relative to the
        // player.
        carriedObject.parent = null;

        if(carriedObjectIsWeapon) {
            loadCannon.Play();
            weapon.EnableCollider();
            // Reverses the 0.7 shrink applied in Pickup before the weapon fires.
            carriedObject.localScale += new Vector3(.7f, .7f, 0);

            weapon.Fire();

            animator.SetBool("hasObject", false);
        } else {
            int stackAddress = Mathf.RoundToInt(transform.position.x);
            Stacks stack = boardManager.AccessStack(stackAddress);

            carriedObject.position = new Vector3(Mathf.Round(transform.position.x), 1f, transform.position.z);
            // The blocks go to the column under the player now, which may differ from the one they
            // were lifted from.
            stack.MoveStack(blocks);
            stack.EnableColliders();
            stack.TurnOffParticles();
            // Reverses the 0.7 growth applied in Pickup.
            carriedObject.localScale -= new Vector3(.7f, .7f, 0);
            pick.Play();

            animator.SetBool("hasBlock", false);
        }

        carriedObjectIsWeapon = false;
        blocks = null;
        blocks = new List<Blocks>();
        weapon = null;
        carriedObject = null;
    }

    private void Pickup(int mask) {
        Collider2D[] hit = Physics2D.OverlapCircleAll(transform.position, pickUpDist, mask);
        float distance = Mathf.Infinity;

        for(int i = 0; i < hit.Length; i++) {
            float curDist = (transform.position - hit[i].transform.position).sqrMagnitude;

            // distance changes only for same-column hits, so a closer hit in another column cannot
            // hide a farther one in this column.
            if(curDist < distance) {
                // Offsets under half a unit round to 0; for example, a player at 4.3 and a block
                // at 4.0 give Round(0.3) = 0 and the block counts.
                int xDist = Mathf.RoundToInt(transform.position.x - hit[i].transform.position.x);
                
                if(xDist == 0) {
                    carriedObject = hit[i].transform;
                    distance = curDist;
                }
            }
        }

        if(carriedObject != null) {
            originalStack = Mathf.RoundToInt(carriedObject.transform.position.x);
            
            float yPos;

            int stackAddress = Mathf.RoundToInt(carriedObject.transform.position.x);
            Stacks stack = boardManager.AccessStack(stackAddress);
            
            if(mask == 1 << 9) {
                //blocks list is for Stacks, this code is for putting back down
                stack.DisableColliders();
                stack.TurnOnParticles();
                // Holds the column's list object while Clear gives the column a fresh one, so the
                // blocks leave the column until Drop returns this list.
                blocks = stack.GetBlocks();
                stack.Clear();
                carriedObject.localScale += new Vector3(.7f, .7f, 0);
                // A local offset chosen so that the carried blocks sit at world y = 1 above the
                // player, the same height Drop puts them back at.
                yPos = 1f - transform.position.y;
                animator.SetBool("hasBlock", true);
            } else {
                weapon = stack.GetWeapon();
                weapon.DisableCollider();
                stack.ClearWeapon();

                carriedObject.localScale -= new Vector3(.7f, .7f, 0);

                yPos = transform.position.y + .3f;
                animator.SetBool("hasObject", true);
            }

             carriedObject.parent = transform;
             carriedObject.localPosition = new Vector3(0f, yPos, -4f);
             pick.Play();
        }
    }

    private IEnumerator Movement(Vector3 end) {
        // Square the distance because sqrMagnitude is faster to calculate
        float remainingDistance = (transform.position - end).sqrMagnitude;

        // Epsilon is the smallest float you can have that's not 0
        while(remainingDistance > float.Epsilon) {
            // Covers 20 units per second. MoveTowards never overshoots, so the final step lands
            // exactly on end.
            Vector3 newPosition = Vector3.MoveTowards(body.position, end, 20f * Time.deltaTime);
            body.MovePosition(newPosition);

            // Recalculate the remaining distance after the movement
            remainingDistance = (transform.position - end).sqrMagnitude;

            // Trick to wait until the next frame to continue
            yield return null;
        }
    }
}
