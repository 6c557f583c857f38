using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game at a scene as the example registers it, plays it with the example's
/// commands and checks what show would show. A test fails when the game writes an exception.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can put the real error stream back before the next test swaps it again.
    /// </summary>
    readonly TextWriter console = Console.Error;
    readonly StringWriter errors = new StringWriter();

    public GameTests()
    {
        // xUnit builds a new instance for each test, so every test starts with a fresh, empty
        // writer.
        Console.SetError(errors);
    }

    public void Dispose()
    {
        Console.SetError(console);
        // Runs after the stream is restored, so a failure here reports to the real stream; only an
        // empty string passes.
        Assert.Equal("", errors.ToString());
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // The output of each command is thrown away; only the state a command leaves is
            // checked.
            Host.Execute(command, TextWriter.Null);
        }
    }

    static GameObject Find(string name)
    {
        // Gives the first match or null, so with duplicate names the order of ActiveObjects
        // decides which object is checked.
        return Host.ActiveObjects().FirstOrDefault(gameObject => gameObject.name == name);
    }

    static T Find<T>()
    {
        // GetComponent gives default when there is no match, which for a reference type is null,
        // and the != null filter skips it.
        return Host.ActiveObjects().Select(gameObject => gameObject.GetComponent<T>()).FirstOrDefault(found => found != null);
    }

    static bool Active(string name)
    {
        // False both for a name that does not exist and for an object that exists but is not
        // listed among Host.ActiveObjects.
        return Find(name) != null;
    }

    static string SceneName => SceneManager.GetActiveScene().name;

    static T Field<T>(object target, string name)
    {
        // Reads a private instance field by reflection. A wrong name makes GetField return null,
        // so the call throws NullReferenceException; a wrong T throws InvalidCastException.
        return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    // MainScene with the board's timed blocks and balls stopped, so that a test places its own.
    static BoardManager QuietBoard()
    {
        Host.Start("MainScene");
        // Read after Start, so this is the manager of the freshly loaded MainScene.
        BoardManager board = GameManager.instance.boardScript;
        board.enabled = false;
        return board;
    }

    static GameObject Spawn(GameObject prefab, float x, float y)
    {
        // Copies the prefab to the given point with no rotation; z is always 0.
        return GameObject.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
    }

    // A stack of the board's blocks (0 Red, 1 Green, 2 Blue) in each column from the first: the
    // bottom block falls from the top onto y 1, each next one is let go just above the last.
    static void BuildStacks(BoardManager board, int firstColumn, params int[][] stacks)
    {
        // Only levels 0 to 2 are built, so entries past the third in a stack array never spawn.
        for (int level = 0; level < 3; level++)
        {
            for (int i = 0; i < stacks.Length; i++)
            {
                if (level < stacks[i].Length)
                {
                    // Column i is at x firstColumn + i. Level 1 is let go at y 1.9 and level 2 at
                    // 2.2. For example, BuildStacks(board, 4, {0, 1}) drops a Red at (4, 27), then
                    // a Green at (4, 1.9).
                    Spawn(board.blocks[stacks[i][level]], firstColumn + i, level == 0 ? 27f : 1.6f + 0.3f * level);
                }
            }
            // The bottom level gets 10.1 s to fall from y 27; the upper levels fall only a short
            // way, so they get 0.05 s. The wait runs even when no stack reaches this level.
            Run(level == 0 ? "wait 10.1" : "wait 0.05");
        }
    }

    static Color ParticleColour(GameObject gameObject)
    {
        // Takes the first particle system on the object or its active children; if there is none,
        // the null result throws here.
        return gameObject.GetComponentInChildren<ParticleSystem>().main.startColor;
    }

    [Fact]
    public void LoadingScreenCyclesItsDotsAndOpensTheTitleAfterSixSeconds()
    {
        Host.Start(null);
        Text dots = Find("Dots").GetComponent<Text>();
        // 1200 by 960 is already 5:4, since 1200 / 960 = 1.25.
        Assert.Equal((1200, 960), (Screen.width, Screen.height));
        // The waits add up: one dot at 0.55 s, three dots at 1.55 s and none at 2.05 s.
        Run("wait 0.55");
        Assert.Equal(".", dots.text);
        Run("wait 1");
        Assert.Equal("...", dots.text);
        Run("wait 0.5");
        Assert.Equal("", dots.text);
        // The scene is unchanged at 5.9 s and is TitleScene by 6.1 s, which brackets the switch
        // around six seconds.
        Run("wait 3.85");
        Assert.Equal("LoadingScene", SceneName);
        Run("wait 0.2");
        Assert.Equal("TitleScene", SceneName);
    }

    [Fact]
    public void EverySceneSetsAResizedWindowBackToFiveByFour()
    {
        foreach (string scene in new[] { "LoadingScene", "TitleScene", "Intro Scene", "MainScene" })
        {
            Host.Start(scene);
            // A width of 1000 gives a height of 1000 * 4 / 5 = 800, so the short side is raised.
            Run("wait 0.6", "resize 1000 700", "wait 0.1");
            Assert.Equal((1000, 800), (Screen.width, Screen.height));
            // A height of 900 gives a width of 900 * 5 / 4 = 1125; again the short side grows
            // instead of the long one shrinking.
            Run("wait 0.5", "resize 1000 900", "wait 0.1");
            Assert.Equal((1125, 900), (Screen.width, Screen.height));
            // A width whose 4/5 is no whole pixel is set back once, then left alone.
            Run("wait 0.5", "resize 1001 700", "wait 0.6");
            // 1001 * 4 / 5 = 800.8, which comes out as 801.
            Assert.Equal((1001, 801), (Screen.width, Screen.height));
            // Full screen is switched on by hand and must still be on 0.6 s later, so the ratio
            // check leaves that flag alone.
            Screen.fullScreen = true;
            Run("wait 0.6");
            Assert.True(Screen.fullScreen);
        }
    }

    [Fact]
    public void TitleMenuShowsCreditsAndExitThenLoadsOrQuitsAfterTheClickSound()
    {
        Host.Start("TitleScene");
        Run("click UIManager.LaunchCredits");
        Assert.True(Active("Credits"));
        Assert.False(Active("Picasso"));
        Run("click UIManager.BackToMenu", "click UIManager.ConfirmExit");
        Assert.False(Active("Credits"));
        Assert.True(Active("Exit"));
        Assert.False(Active("Exit Button"));
        Run("click UIManager.BackToMenu");
        Assert.False(Active("Exit"));
        Assert.True(Active("Exit Button") && Active("Exit Text") && Active("Picasso"));

        // The scene changes only after the 0.3 s wait, not on the click itself.
        Run("click UIManager.LoadScene");
        Assert.Equal("TitleScene", SceneName);
        Run("wait 0.3");
        Assert.Equal("Intro Scene", SceneName);

        // A fresh TitleScene, so the exit path starts from the untouched menu.
        Host.Start("TitleScene");
        Run("click UIManager.ExitGame");
        // Quitting is likewise delayed until the wait has passed.
        Assert.False(Engine.hasQuit);
        Run("wait 0.3");
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void StoryPagesOpenInTurnAndTheGuideShowsOnlyOnTheIntroPage()
    {
        Host.Start("TitleScene");
        SpriteRenderer guide = Find("Picasso Guide 3").GetComponent<SpriteRenderer>();
        Run("click UIManager.OpenIntro");
        Assert.True(Active("Intro"));
        Assert.False(Active("Picasso"));
        Assert.Equal(180f, guide.color.a);
        Run("click UIManager.OpenOne", "click UIManager.OpenTwo");
        Assert.False(Active("Intro") || Active("One"));
        Assert.True(Active("Two"));
        Run("click UIManager.OpenThree");
        Assert.True(Active("Three"));
        Assert.Equal(0f, guide.color.a);
        Run("click UIManager.OpenFour");
        Assert.False(Active("Three"));
        Assert.True(Active("Four"));
        Run("click UIManager.BackToMenu");
        Assert.True(Active("Picasso") && Active("Exit Button"));
        Assert.False(Active("Four"));

        // The second half walks the same pages through StoryManager's handlers, which must hide
        // the menu objects just as UIManager's do.
        Run("click StoryManager.OpenOne");
        Assert.True(Active("One"));
        Assert.False(Active("Picasso") || Active("Exit Button") || Active("Exit Text"));
        Run("click StoryManager.OpenTwo", "click StoryManager.OpenThree");
        Assert.False(Active("One") || Active("Two") || Active("Four"));
        Run("click StoryManager.OpenFour");
        Assert.False(Active("Three"));
        Run("click StoryManager.BackToMenu");
        Assert.False(Active("Four"));
        Assert.True(Active("Picasso") && Active("Exit Button") && Active("Exit Text"));
    }

    [Fact]
    public void GuideAnimationsCarryTheirBlocksAndReplayEveryFiveSeconds()
    {
        Host.Start("Intro Scene");
        GameObject picasso = Find("Picasso Guide 1");
        GameObject block = Find("Guide Block 1");
        // At 3 s the guide still carries the block as its child and is left of -3; by 5.5 s it has
        // let go, is back at x 0, and the block's particles have changed colour.
        Run("wait 3");
        Assert.Same(picasso.transform, block.transform.parent);
        Assert.True(picasso.transform.position.x < -3f);
        Assert.Equal(1f, ParticleColour(block).r);
        Run("wait 2.5");
        Assert.Null(block.transform.parent);
        Assert.Equal(0f, picasso.transform.position.x);
        Assert.InRange(block.transform.position.y, -1f, 2.9f);
        Assert.Equal(0f, ParticleColour(block).r);

        Host.Start("TitleScene");
        GameObject idle = Find("Idle Block");
        Run("wait 1.5");
        Assert.Same(Find("Picasso Guide 3").transform, Find("Guide Block 3").transform.parent);
        Assert.True(Find("Guide Block 3").GetComponentInChildren<ParticleSystem>().isPlaying);
        Run("wait 1");
        Assert.True(Find("Picasso Guide 2").transform.position.x > 1f);
        Assert.Equal(Find("Picasso Guide 2").transform.position.x, Find("Guide Block 2").transform.position.x);
        Assert.True(idle.transform.position.y < 1f);
        Assert.Equal(-1.6f, Find("Idle Block 2").transform.position.y, 3);
        Assert.True(Find("Picasso Guide 3").transform.position.x > -4f);
        Assert.Equal(Find("Picasso Guide 3").transform.position.x, Find("Guide Block 3").transform.position.x);
        Assert.False(Find("Guide Block 3").GetComponentInChildren<ParticleSystem>().isPlaying);
        // The TitleScene checks come at 1.5 s, 2.5 s and 1.5 + 1 + 2.6 = 5.1 s, just past the
        // five-second replay point.
        Run("wait 2.6");
        Assert.False(idle.activeSelf);
        Assert.Equal(-1f, Find("Picasso Guide 2").transform.position.x);
        Assert.False(Find("Guide Block 3").GetComponentInChildren<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void CountdownTicksOnceASecondThenOpensTheMainSceneOrSkips()
    {
        Host.Start("Intro Scene");
        Text label = Find("Start Time").GetComponent<Text>();
        // The label shows 15 at load and 14 after 1.05 s, one tick per second.
        Assert.Equal("Starting in: 15", label.text);
        Run("wait 1.05");
        Assert.Equal("Starting in: 14", label.text);
        Assert.True(Find("Countdown Sound").GetComponent<AudioSource>().isPlaying);
        // Still Intro Scene at 1.05 + 13.9 = 14.95 s, and MainScene at 15.05 s.
        Run("wait 13.9");
        Assert.Equal("Intro Scene", SceneName);
        Run("wait 0.1");
        Assert.Equal("MainScene", SceneName);

        Host.Start("Intro Scene");
        // The check follows the click with no wait.
        Run("click UIManager2.Skip");
        Assert.Equal("MainScene", SceneName);
    }

    [Fact]
    public void PlayStartsWithOneGameManagerTheBoardAndNineEmptyStacks()
    {
        Host.Start("MainScene");
        Assert.Single(Host.ActiveObjects(), gameObject => gameObject.GetComponent<GameManager>() != null);
        // 11 * 25 = 275 children under Board.
        Assert.Equal(11 * 25, Find("Board").transform.childCount);
        // The columns are 0 to 8; none starts with blocks or a weapon.
        for (int column = 0; column < 9; column++)
        {
            Assert.Empty(GameManager.instance.boardScript.AccessStack(column).GetBlocks());
            Assert.False(GameManager.instance.boardScript.AccessStack(column).HasWeapon());
        }
    }

    [Fact]
    public void BlocksFallEveryFewSecondsIntoARandomColumnAndJoinItsStack()
    {
        Host.Start("MainScene");
        Run("wait 1.05");
        Blocks first = Find<Blocks>();
        float column = first.transform.position.x;
        // An x equal to its own rounding is a whole column, and the next check bounds it to 0..8.
        Assert.Equal(Mathf.Round(column), column);
        Assert.InRange(column, 0f, 8f);
        // Compared through ToString, so only the text form of the two colours has to match.
        Assert.Equal(new Color(0f, 1f, 0f).ToString(), ParticleColour(first.gameObject).ToString());
        // At 1.05 + 10 = 11.05 s the block has reached y 1, and the stack of its column lists it.
        Run("wait 10");
        Assert.Equal(1f, first.transform.position.y);
        Assert.Contains(first, GameManager.instance.boardScript.AccessStack((int)column).GetBlocks());
        // Three or four blocks by 11.05 s bounds how often the board drops them.
        Assert.InRange(Host.ActiveObjects().Count(gameObject => gameObject.GetComponent<Blocks>() != null), 3, 4);
    }

    [Fact]
    public void ThreeRedBlocksMakeABombRegisteredOnTheirColumn()
    {
        BoardManager board = QuietBoard();
        // One column at x 0 holding three Reds.
        BuildStacks(board, 0, new[] { 0, 0, 0 });
        Stacks stack = board.AccessStack(0);
        Assert.True(stack.HasWeapon());
        // The three blocks are used up: the stack's list is empty and no Blocks object remains.
        Assert.Empty(stack.GetBlocks());
        Assert.Null(Find<Blocks>());
        Assert.Equal("Bomb", stack.GetWeapon().tag);
        Assert.Equal("(0.00, 1.10, 0.00)", stack.GetWeapon().transform.position.ToString());
        Assert.True(Find("Weapon Sound").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void StacksTurnGreenBlueAndMixedBlocksIntoTheirWeaponsAndDestroyLateBlocks()
    {
        BoardManager board = QuietBoard();
        // Columns 0, 1 and 2 hold three Greens, three Blues, and Red, Green, Blue.
        BuildStacks(board, 0, new[] { 1, 1, 1 }, new[] { 2, 2, 2 }, new[] { 0, 1, 2 });
        Assert.Equal("Powder(Clone)", board.AccessStack(0).GetWeapon().name);
        Assert.Equal("Blue Pencil(Clone)", board.AccessStack(1).GetWeapon().name);
        Assert.Equal("Pencil(Clone)", board.AccessStack(2).GetWeapon().name);

        // A Red dropped into column 2 after that column already has its weapon.
        GameObject late = Spawn(board.blocks[0], 2f, 27f);
        Run("wait 10.1");
        // Written with == so that any equality operator defined by the engine's Object decides;
        // Assert.Null would test only the reference.
        Assert.True(late == null);
        Assert.Empty(board.AccessStack(2).GetBlocks());
    }

    [Fact]
    public void PlayerCarriesAStackToAnotherColumnAndBreaksIt()
    {
        BoardManager board = QuietBoard();
        // Column 4 gets Red under Green, column 5 stays empty, and column 6 gets three Reds, which
        // become a Bomb.
        BuildStacks(board, 4, new[] { 0, 1 }, new int[0], new[] { 0, 0, 0 });
        Player player = Find<Player>();
        // The Red at index 0, the bottom of column 4.
        Blocks bottom = board.AccessStack(4).GetBlocks()[0];
        // Space lifts the whole stack: the bottom block becomes the player's child and column 4's
        // list empties.
        Run("key space");
        Assert.Same(player.transform, bottom.transform.parent);
        Assert.Empty(board.AccessStack(4).GetBlocks());
        Assert.Contains("hasBlock", player.GetComponent<Animator>().boolsSet);
        // One right press plus 0.2 s moves the player one column, from x 4 to 5.
        Run("key right", "wait 0.2");
        Assert.Equal(5f, player.transform.position.x);
        // The drop onto the empty column 5 gives it both blocks again, with the bottom one at y 1.
        Run("key space");
        Assert.Equal(2, board.AccessStack(5).GetBlocks().Count);
        Assert.Equal("(5.00, 1.00, 0.00)", bottom.transform.position.ToString());
        Assert.Empty(player.GetComponent<Animator>().boolsSet);
        // Space lifts the stack again and down breaks it within 0.05 s, leaving no Blocks.
        Run("key space", "key down", "wait 0.05");
        Assert.True(bottom == null);
        Assert.Null(Find<Blocks>());
        // Moving on to column 6 and pressing space takes its weapon, flagged by hasObject instead
        // of hasBlock.
        Run("key right", "wait 0.2", "key space");
        Assert.Contains("hasObject", player.GetComponent<Animator>().boolsSet);
        // Down with the weapon leaves no Ammo after 0.05 s and clears the animator flags.
        Run("key down", "wait 0.05");
        Assert.Null(Find<Ammo>());
        Assert.Empty(player.GetComponent<Animator>().boolsSet);
    }

    [Fact]
    public void PlayerDropsAStackOnlyOnAnEmptyColumnAndStaysOnTheBoard()
    {
        BoardManager board = QuietBoard();
        // Columns 3, 4 and 5 get a Red, a Green and three Blues, the last becoming a weapon.
        BuildStacks(board, 3, new[] { 0 }, new[] { 1 }, new[] { 2, 2, 2 });
        Player player = Find<Player>();
        Run("key space", "key left", "wait 0.2", "key space");
        Assert.Single(board.AccessStack(3).GetBlocks());
        Assert.Contains("hasBlock", player.GetComponent<Animator>().boolsSet);
        // The drop onto the weapon column is refused as well, so the player still holds the block.
        Run("key right", "wait 0.2", "key right", "wait 0.2", "key space");
        Assert.Contains("hasBlock", player.GetComponent<Animator>().boolsSet);
        // Four more right presses would pass column 8, so stopping at x 8 shows the right edge
        // holds.
        Run("key right", "wait 0.2", "key right", "wait 0.2", "key right", "wait 0.2", "key right", "wait 0.2");
        Assert.Equal(8f, player.transform.position.x);
        // Nine left presses from 8 would reach -1, so ending at x 0 shows the left edge holds.
        for (int i = 0; i < 9; i++)
        {
            Run("key left", "wait 0.2");
        }
        Assert.Equal(0f, player.transform.position.x);
    }

    [Fact]
    public void BallsComeFromTwentyFiveSecondsAndFallTowardTheBottom()
    {
        Host.Start("MainScene");
        // No ball at 24.9 s, and one by 25.1 s.
        Run("wait 24.9");
        Assert.Null(Find<Enemy>());
        Run("wait 0.2");
        Enemy ball = Find<Enemy>();
        Vector3 start = ball.transform.position;
        // x is a whole column less 0.3, to three decimals; column 5, for example, gives 4.7.
        Assert.Equal(Mathf.Round(start.x) - 0.3f, start.x, 3);
        Run("wait 1");
        Assert.True(ball.transform.position.y < start.y);
        // After 1 s the ball is lower but x is unchanged, so it falls straight down.
        Assert.Equal(start.x, ball.transform.position.x);
    }

    [Fact]
    public void KillsRaiseThePaceAndEndTheSingles()
    {
        BoardManager board = QuietBoard();
        // EnemyKilled is called directly, with timed spawning off. The traced values are an enemy
        // range of 13 to 15 at nine kills, maximumBlocks 4.7 with singles still on at thirteen,
        // singles off and 14 to 16 at fourteen, and 13.5 to 15.5 at eighteen.
        for (int kills = 1; kills <= 18; kills++)
        {
            board.EnemyKilled();
            if (kills == 9)
            {
                Assert.Equal((13f, 15f), (Field<float>(board, "minimumEnemies"), Field<float>(board, "maximumEnemies")));
            }
            if (kills == 13)
            {
                Assert.Equal(4.7f, Field<float>(board, "maximumBlocks"), 3);
                Assert.True(Field<bool>(board, "singles"));
            }
            if (kills == 14)
            {
                Assert.Equal((14f, 16f), (Field<float>(board, "minimumEnemies"), Field<float>(board, "maximumEnemies")));
                Assert.False(Field<bool>(board, "singles"));
            }
        }
        Assert.Equal((13.5f, 15.5f), (Field<float>(board, "minimumEnemies"), Field<float>(board, "maximumEnemies")));
    }

    [Fact]
    public void AFiredPencilDestroysTheBallItMeets()
    {
        BoardManager board = QuietBoard();
        // Red, Green and Blue in column 4 make a Pencil, which the following space picks up.
        BuildStacks(board, 4, new[] { 0, 1, 2 });
        Run("key space");
        Assert.Contains("hasObject", Find<Player>().GetComponent<Animator>().boolsSet);
        // x 3.7 is the column-4 lane, a whole column less 0.3 as the ball test shows.
        GameObject ball = Spawn(board.enemyTiles[0], 3.7f, 8f);
        // The second space fires, and 1.2 s lets the shot reach the ball at y 8.
        Run("key space", "wait 1.2");
        Assert.True(ball == null);
        Assert.Null(Find<Ammo>());
        // The death effect records the killing weapon on its animator.
        Assert.Equal(new[] { "Pencil" }, Find("EnemyDeath(Clone)").GetComponent<Animator>().boolsSet);
        Assert.True(Find("Splat Sound").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Field<int>(board, "enemiesKilled"));
    }

    [Fact]
    public void ABombClearsTwoUnitsAroundItAndPowderClearsItsRow()
    {
        BoardManager board = QuietBoard();
        // Column 2 gets a Bomb and column 3 a Powder.
        BuildStacks(board, 2, new[] { 0, 0, 0 }, new[] { 1, 1, 1 });
        // Lanes: x 1.7 is column 2, 2.7 column 3, 5.7 column 6 and 7.7 column 8.
        GameObject hit = Spawn(board.enemyTiles[0], 1.7f, 8f);
        GameObject near = Spawn(board.enemyTiles[0], 2.7f, 9f);
        // far is 4 units above hit, outside the two-unit reach; near is one column and one unit
        // away.
        GameObject far = Spawn(board.enemyTiles[0], 1.7f, 12f);
        GameObject rowHit = Spawn(board.enemyTiles[0], 2.7f, 15f);
        GameObject rowMate = Spawn(board.enemyTiles[0], 7.7f, 15f);
        GameObject rowAbove = Spawn(board.enemyTiles[0], 5.7f, 16f);
        Run("wait 0.05");
        // Fire is called on the stack directly, without the player.
        board.AccessStack(2).Fire();
        Run("wait 1.5");
        Assert.True(hit == null && near == null);
        Assert.True(far != null && rowHit != null);
        // Every death effect so far must record Bomb as its cause.
        Assert.All(Host.ActiveObjects().Where(o => o.name == "EnemyDeath(Clone)"), death => Assert.Contains("Bomb", death.GetComponent<Animator>().boolsSet));

        // The Powder from column 3 takes rowHit and rowMate, which share y 15, and spares rowAbove
        // at y 16.
        board.AccessStack(3).Fire();
        Run("wait 2");
        Assert.True(rowHit == null && rowMate == null);
        Assert.True(rowAbove != null && far != null);
    }

    [Fact]
    public void ABallAtTheBottomEndsTheGameAndTheMenuRestartsOrQuits()
    {
        Host.Start("MainScene");
        // With the board running, 61 s is enough for a ball to reach the bottom.
        Run("wait 61");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("Game Over Jingle").GetComponent<AudioSource>().isPlaying);
        Assert.False(Find("Main Theme").GetComponent<AudioSource>().isPlaying);
        Assert.True(Active("Game Over Menu"));
        Assert.False(Active("Left Rope") || Active("Right Rope"));
        Assert.Null(Find<Enemy>());
        Assert.Null(Find<Blocks>());

        Run("click GameOver.QuitApplication");
        Assert.True(Active("Game Over Confirmation"));
        Assert.False(Active("Restart Button") || Active("Quit Button"));
        Run("click GameOver.BackToGameOver");
        Assert.False(Active("Game Over Confirmation"));
        Assert.True(Active("Restart Button") && Active("Quit Button"));

        GameManager before = GameManager.instance;
        // Restart reloads MainScene at once, sets timeScale back to 1 and replaces the
        // GameManager; before == null goes through the engine's equality for the destroyed one.
        Run("click GameOver.RestartLevel");
        Assert.Equal("MainScene", SceneName);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(before == null);
        Assert.True(GameManager.instance != null);
        Assert.False(Active("Game Over Menu"));
        Run("click GameOver.ConfirmQuit");
        Assert.Equal("TitleScene", SceneName);
    }

    [Fact]
    public void GameOverHidesTheBoardsObjectsAndPassesOverDestroyedBalls()
    {
        BoardManager board = QuietBoard();
        GameObject dead = Spawn(board.enemyTiles[0], 0.7f, 20f);
        GameObject live = Spawn(board.enemyTiles[0], 5.7f, 20f);
        // Both balls go into the board's object list, and dead is destroyed before game over runs.
        // The game-over pass must step over that entry without writing an exception, which Dispose
        // would catch.
        board.GetAllObjects().Add(dead);
        board.GetAllObjects().Add(live);
        GameObject.Destroy(dead);
        Run("wait 0.05");
        // Calling DoneMoving(false) on the live ball is what this test expects to end the game.
        live.GetComponent<Enemy>().DoneMoving(false);
        Run("wait 0.05");
        Assert.False(live.activeSelf);
        Assert.True(Active("Game Over Menu"));
    }

    [Fact]
    public void PauseStopsTimeAndLowersTheMusicUntilResumed()
    {
        Host.Start("MainScene");
        AudioSource theme = Find("Main Theme").GetComponent<AudioSource>();
        // Escape pauses: timeScale 0 and theme volume 0.3, against 0.9 after resuming.
        Run("key escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0.3f, theme.volume, 3);
        Assert.True(Active("Pause Menu"));
        Assert.False(Active("Pause Button"));
        Run("click PauseGame.ControlMenu");
        Assert.True(Active("Control Menu"));
        Assert.False(Active("Pause Menu"));
        Run("click PauseGame.BackToPause", "click PauseGame.QuitApplication");
        Assert.True(Active("Quit Confirmation"));
        Run("click PauseGame.BackToPause", "click PauseGame.RestartConfirm");
        Assert.True(Active("Restart Confirmation"));
        Assert.False(Active("Quit Confirmation"));
        // Escape from a confirmation screen resumes fully and hides every pause panel.
        Run("key escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.9f, theme.volume, 3);
        Assert.True(Active("Pause Button"));
        Assert.False(Active("Pause Menu") || Active("Restart Confirmation"));

        // The on-screen buttons pause and resume the same way as the key.
        Run("click PauseGame.PausedGame");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("Pause Menu"));
        Run("click PauseGame.UnpauseGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("Pause Menu"));
    }

    [Fact]
    public void APauseAndTheResumeThatFollowsLeaveTheMusicAsItWas()
    {
        Host.Start("MainScene");
        AudioSource intro = Find("Intro Music").GetComponent<AudioSource>();
        // Four alternating steps (pause by key, resume by button, pause by button, resume by key)
        // must leave both tracks at 0.9 and time at 1.
        Run("key escape", "click PauseGame.UnpauseGame", "click PauseGame.PausedGame", "key escape");
        Assert.Equal(0.9f, intro.volume, 3);
        Assert.Equal(0.9f, Find("Main Theme").GetComponent<AudioSource>().volume, 3);
        Assert.Equal(1f, Time.timeScale);
    }
}
