/*
 * Builds the tile board and one Stacks per column, then drives spawning from Update: one timer
 * drops a random block above the board, another sends single enemies or lines, 3x3 groups and
 * columns of enemies, each paired with a chosen block prefab. EnemyKilled counts kills and at set
 * counts narrows the enemy interval, lowers the static Enemy and Blocks speeds and shrinks the
 * block interval. Spawned instances collect in allItemsList for GetAllObjects. Start prepares
 * stacks and finds the Pauser object; SetupScene also builds the tiles and resets the same values.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BoardManager : MonoBehaviour
{
    public GameObject[] floorTiles;
    public GameObject[] wallTiles;
    public GameObject[] outerWallTiles;
    public GameObject[] enemyTiles;
    public GameObject[] blocks;
    public GameObject[] weapons;

    private float nextUpdate;
    private float nextEnemyUpdate;

    private int columns = 9;
    private int rows = 22;

    private List<Vector3> gridPositions = new List<Vector3>();

    private Stacks[] stacks;

    private Transform boardHolder;

    private bool singles = true;
    private int enemiesKilled;

    private float minimumEnemies;
    private float maximumEnemies;
    private float minimumBlocks;
    private float maximumBlocks;
    private GameObject pauser;

    private List<GameObject> allItemsList = new List<GameObject>();

    private void InitializeList()
    {
        gridPositions.Clear();
        // Only interior cells are listed, x 1 to 7 and y 1 to 20, 140 positions in all.
        for (int x = 1; x < columns - 1; x++)
        {
            for (int y = 1; y < rows - 1; y++)
            {
                gridPositions.Add(new Vector3(x, y, 0.0f));
            }
        }
    }

    private void BoardSetup()
    {
        boardHolder = new GameObject("Board").transform;

        // Tiles cover x -1 to 9 and y -2 to 22, 11 by 25 cells; the left, right and bottom edges
        // get outer-wall tiles, the top edge does not.
        for (int x = -1; x < columns + 1; x++)
        {
            for (int y = -2; y < rows + 1; y++)
            {
                GameObject toInstantiate = floorTiles[Random.Range(0, floorTiles.Length)];
                if (x == -1 || x == columns || y == -2)
                {
                    toInstantiate = outerWallTiles[Random.Range(0, outerWallTiles.Length)];
                }
                GameObject instance = Instantiate(toInstantiate, new Vector3(x, y, 0.0f), Quaternion.identity);
                instance.transform.SetParent(boardHolder);
            }
        }
    }

    public List<GameObject> GetAllObjects()
    {
        return allItemsList;
    }

    private Vector3 RandomPosition()
    {
        // Removing the chosen cell keeps two picks from sharing it; once the list is empty
        // Random.Range(0, 0) returns 0 and the index throws.
        int randomIndex = Random.Range(0, gridPositions.Count);
        Vector3 randomPosition = gridPositions[randomIndex];
        gridPositions.RemoveAt(randomIndex);
        return randomPosition;
    }

    private void LayoutObjectAtRandom(GameObject[] tileArray, int minimum, int maximum)
    {
        // The int overload of Random.Range excludes its upper bound, so the +1 makes maximum
        // reachable.
        int objectCount = Random.Range(minimum, maximum + 1);
        for (int i = 0; i < objectCount; i++)
        {
            Vector3 randomPosition = RandomPosition();
            GameObject tileChoice = tileArray[Random.Range(0, tileArray.Length)];
            GameObject instance = Instantiate(tileChoice, randomPosition, Quaternion.identity);
            allItemsList.Add(instance);
        }
    }

    private Vector3 RandomPositionOffBoard(bool enemy)
    {
        // Spawns sit at y 27, five rows above the board, in a whole column 0 to 8; enemies are
        // shifted 0.3 left of it.
        int y = rows + 5;
        float x = Random.Range(0, columns);
        if (enemy)
        {
            x = x - .3f;
        }
        return new Vector3(x, y, 0.0f);
    }

    private void LayoutOffBoardAtRandom(GameObject[] tileArray, int block)
    {
        Vector3 randomPosition = RandomPositionOffBoard(false);
        GameObject tileChoice;
        // 4 picks any prefab at random; any other value is used as the index, which Update ties to
        // the enemy formation just spawned.
        if (block == 4)
        {
            tileChoice = tileArray[Random.Range(0, tileArray.Length)];
        }
        else
        {
            tileChoice = tileArray[block];
        }
        GameObject instance = Instantiate(tileChoice, randomPosition, Quaternion.identity);
        allItemsList.Add(instance);
    }

    private void LayoutOffEnemiesAtRandom(GameObject[] tileArray)
    {
        Vector3 randomPosition = RandomPositionOffBoard(true);
        GameObject tileChoice = tileArray[Random.Range(0, tileArray.Length)];
        GameObject instance = Instantiate(tileChoice, randomPosition, Quaternion.identity);
        allItemsList.Add(instance);
    }

    private void GenerateColumnOfEnemies(GameObject[] tileArray, int max)
    {
        int randomColumn = Random.Range(0, columns);
        // objectCount is 4 to max-1 and the loop starts at y 24, so it makes objectCount-2
        // enemies: max 8 gives 2 to 5 stacked upward, each with z equal to its y.
        int objectCount = Random.Range(4, max);
        for (int i = rows + 2; i < rows + objectCount; i++)
        {
            GameObject tileChoice = tileArray[Random.Range(0, tileArray.Length)];
            GameObject instance = Instantiate(tileChoice, new Vector3(randomColumn - .3f, i, i), Quaternion.identity);
            allItemsList.Add(instance);
        }
    }

    private void GenerateLineOfEnemies(GameObject[] tileArray, int max)
    {
        for (int x = 0; x < columns; x++)
        {
            // Each column spawns with chance 1 in max, so with max 4 about a quarter of the 9
            // columns get an enemy, and possibly none do.
            int chance = Random.Range(0, max);
            if (chance==1)
            {
                GameObject tileChoice = tileArray[Random.Range(0, tileArray.Length)];
                GameObject instance = Instantiate(tileChoice, new Vector3(x - .3f, rows + 5, x), Quaternion.identity);
                allItemsList.Add(instance);
            }
                
        }
    }

    private void GenerateGroupOfEnemies(GameObject[] tileArray, int max)
    {
        // middle is 1 to 7, so the three columns middle-1 to middle+1 stay within 0 to 8; each of
        // the 9 cells at y 25 to 27 fills with chance 1 in max.
        int middle = Random.Range(1, columns - 1);
        for (int x = middle - 1; x < middle + 2; x++)
        {
            for (int y = 25; y < 28; y++)
            {
                int chance = Random.Range(0, max);
                if (chance == 1)
                {
                    GameObject tileChoice = tileArray[Random.Range(0, tileArray.Length)];
                    GameObject instance = Instantiate(tileChoice, new Vector3(x - .3f, y, x), Quaternion.identity);
                    allItemsList.Add(instance);
                }
            }
        }
    }

   
    private void SetUpStacks()
    {
        stacks = new Stacks[columns];
        for(int i=0; i < columns; i++)
        {
            stacks[i] = new Stacks();
            stacks[i].SetNumber(i);
        }


    }

    public Stacks AccessStack(int number)
    {
        // number must be 0 to 8; callers pass a rounded x position, and anything else throws.
        return stacks[number];
    }

    public void GenerateWeapon(int type, int location)
    {
        // pauser is looked up only in Start, so this relies on Start having run.
        pauser.GetComponent<PauseGame>().PlayWeapon();
        GameObject instance = Instantiate(weapons[type], new Vector3(location, 1.1f, 0.0f), Quaternion.identity);
        allItemsList.Add(instance);
    }



    public void SetupScene()
    {
        BoardSetup();
        InitializeList();
        SetUpStacks();
        enemiesKilled = 0;
        minimumEnemies = 13.5f;
        maximumEnemies = 15.5f;
        minimumBlocks = 3f;
        maximumBlocks = 5f;
        nextUpdate = 1f;
        nextEnemyUpdate = 25f;
        singles = true;
        // The old list is replaced, not cleared, so a list returned earlier by GetAllObjects keeps
        // its items.
        allItemsList = null;
        allItemsList = new List<GameObject>();
    }

    // Use this for initialization
    void Start () {
        SetUpStacks();
        enemiesKilled = 0;
        minimumEnemies = 13.5f;
        maximumEnemies = 15.5f;
        minimumBlocks = 3f;
        maximumBlocks = 5f;
        nextUpdate = 1f;
        nextEnemyUpdate = 25f;
        pauser = GameObject.FindGameObjectWithTag("Pauser");
        singles = true;
        allItemsList = null;
        allItemsList = new List<GameObject>();
    }

    public void EnemyKilled()
    {
        pauser.GetComponent<PauseGame>().PlaySplat();
        enemiesKilled++;
        // At 14 kills single-enemy waves end and the enemy interval becomes 14 to 16 seconds.
        if (enemiesKilled==14)
        {
            minimumEnemies = 14f;
            maximumEnemies = 16f;
            singles = false;

        }
        if (enemiesKilled % 9 == 0)
        {
            // Every ninth kill lowers both bounds by 0.5 until they reach 2 and 3; at 18 kills
            // 14/16 becomes 13.5/15.5.
            minimumEnemies -= minimumEnemies > 2 ? 0.5f : 0f;
            maximumEnemies -= maximumEnemies > 3 ? 0.5f : 0f;
        }
        if (enemiesKilled % 13 == 0)
        {
            Enemy.speed -= Enemy.speed > 5 ? 1.5f : 0f;
            Blocks.speed -= Blocks.speed > 1.50f ? 0.25f : 0f;
            if (enemiesKilled < 40)
            {
                // maximumBlocks drops 0.1, then 0.2 more while above minimumBlocks + 1; from 5
                // with minimum 3, kills 13, 26 and 39 leave about 4.7, 4.4 and 4.1. Only multiples
                // of 13 reach this block, so the 71 to 79 window fires only at 78.
                maximumBlocks -= maximumBlocks > 1f ? 0.1f : 0f;
                maximumBlocks -= maximumBlocks > minimumBlocks + 1 ? 0.2f : 0f;
            }
            if (enemiesKilled > 70 && enemiesKilled< 80)
            {
                maximumBlocks -= maximumBlocks > 1f ? 0.1f : 0f;
                maximumBlocks -= maximumBlocks > minimumBlocks + 1 ? 0.2f : 0f;
            }
            if (enemiesKilled > 120)
            {
                maximumBlocks -= maximumBlocks > 1f ? 0.1f : 0f;
                maximumBlocks -= maximumBlocks > minimumBlocks + 1 ? 0.2f : 0f;
            }

        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeSinceLevelLoad >= nextUpdate)
        {
            // The float Random.Range includes both bounds, so at first the next block comes 3 to 5
            // seconds later.
            nextUpdate = Time.timeSinceLevelLoad + Random.Range(minimumBlocks, maximumBlocks);
            LayoutOffBoardAtRandom(blocks,4);
        }
        if (Time.timeSinceLevelLoad >= nextEnemyUpdate)
        {
            nextEnemyUpdate = Time.timeSinceLevelLoad + Random.Range(minimumEnemies, maximumEnemies);
            // i is 0 to 5. Past 4 kills, i 3, 4 and 5 take the first three branches (1-in-4 line,
            // 1-in-4 group, column of up to 8). Once singles is off at 14 kills, i 0 and 1 make a
            // 1-in-3 line and i 2 a 1-in-3 group, since i 3 is already taken by the first branch.
            int i = Random.Range(0, 6);
            if (enemiesKilled > 4 && i==3)
            {
                GenerateLineOfEnemies(enemyTiles,4);
                LayoutOffBoardAtRandom(blocks,1);
            }
            else if (enemiesKilled > 4 && i == 4)
            {
                GenerateGroupOfEnemies(enemyTiles,4);
                LayoutOffBoardAtRandom(blocks, 2);
            }
            else if (enemiesKilled > 4 && i == 5)
            {
                GenerateColumnOfEnemies(enemyTiles,8);
                LayoutOffBoardAtRandom(blocks, 0);
            }
            else if (singles)
            {
                LayoutOffEnemiesAtRandom(enemyTiles);
                return;
            }
            else if (i == 0 || i == 1)
            {
                GenerateLineOfEnemies(enemyTiles,3);
                LayoutOffBoardAtRandom(blocks, 1);
                return;
            }
            else if (i == 2 || i == 3)
            {
                GenerateGroupOfEnemies(enemyTiles,3);
                LayoutOffBoardAtRandom(blocks, 2);
                return;
            }
            else
            {
                GenerateColumnOfEnemies(enemyTiles,10);
                LayoutOffBoardAtRandom(blocks, 0);
                return;
            }
        }
    }
}
