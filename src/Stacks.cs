/*
 * Holds one board column: its list of Blocks, its number and its weapon state. Adding a third
 * block destroys the three blocks and asks BoardManager.GenerateWeapon for a weapon of type 1, 2
 * or 3 if all three are Red, Green or Blue, or type 0 otherwise. HasWeapon then stays true until
 * Fire or ClearWeapon. The Ammo itself is stored through SetWeapon.
 */
using System.Collections.Generic;

public class Stacks {
	private List<Blocks> blocks = new List<Blocks> ();
    private bool isWeapon;
    private int number;
    private Ammo weapon;
    /// <summary>
    /// Read when the object is constructed, so every Stacks must be created after
    /// GameManager.instance and its boardScript are set.
    /// </summary>
    private BoardManager boardManager = GameManager.instance.boardScript;
    
    public Stacks() {
    }

    /// <summary>
    /// Returns the live list object, not a copy; Player keeps it and relies on Clear and MoveStack
    /// replacing this field rather than emptying the list.
    /// </summary>
    public List<Blocks> GetBlocks() { return blocks; }

    /// <summary>
    /// Stores the given list object itself as this column's blocks.
    /// </summary>
    public void MoveStack(List<Blocks> newBlocks) {
        blocks = null;
        blocks = newBlocks;
    }

    public void EnableColliders() {
        foreach (Blocks block in blocks)
        {
            block.EnableCollider();
        }
    }

    public void DisableColliders() {
        foreach (Blocks block in blocks)
        {
            block.DisableCollider();
        }
    }

    public string WhatWeapon() {
        return weapon.tag;
    }

    public void TurnOnParticles() {
        foreach (Blocks block in blocks)
        {
            block.turnOnParticles();
        }
    }

    public void TurnOffParticles() {
        foreach (Blocks block in blocks)
        {
            block.turnOffParticles();
        }
    }

    public void SetNumber(int num) {
        number = num;
    }

    public int GetNumber() {
        return number;
    }

    public void SetWeapon(Ammo newWeapon) {
        weapon = newWeapon;
    }

    public Ammo GetWeapon() {
        return weapon;
    }

    public void ClearWeapon() {
        weapon = null;
        isWeapon = false;
    }

    public bool HasWeapon() {
        return isWeapon;
    }
	//Add a block to a stack
	public void AddBlockToStack(Blocks block){
		blocks.Add (block);

        // Fires only at exactly three blocks, and the list is emptied at once, so a column never
        // holds more than three.
        if(blocks.Count == 3) {
            StackToWeapon();
        }
	}

    private void StackToWeapon() {
        string color1 = blocks[0].GetTag();
        string color2 = blocks[1].GetTag();
        string color3 = blocks[2].GetTag();

        foreach (Blocks block in blocks) {
            block.DestroyBlock();
        }

        // For example, Red, Red, Blue fails all three checks and gives type 0; the column number
        // tells the board where the weapon belongs.
        if(color1 == color2 && color2 == color3 && color1 == "Red") {
            boardManager.GenerateWeapon(1, number);
        } else if(color1 == color2 && color2 == color3 && color1 == "Green") {
            boardManager.GenerateWeapon(2, number);
        } else if(color1 == color2 && color2 == color3 && color1 == "Blue") {
            boardManager.GenerateWeapon(3, number);
        } else {
            boardManager.GenerateWeapon(0, number);
        }

        isWeapon = true;

        blocks = null;
        blocks = new List<Blocks>();
    }

    /// <summary>
    /// A new list, so a list handed out earlier by GetBlocks keeps its blocks.
    /// </summary>
    public void Clear() {
        blocks = null;
        blocks = new List<Blocks>();
    }

    /// <summary>
    /// Fires the stored Ammo, then clears both the flag and the reference, so the column can take
    /// blocks again.
    /// </summary>
    public void Fire() {
        weapon.Fire();
        isWeapon = false;
        weapon = null;
    }
}
