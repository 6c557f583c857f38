/*
 * Builds the game's prefabs and its four scenes in code, with each object and public field set by
 * plain engine calls. Register runs once: it makes the prefabs, then registers a builder method
 * for each scene under its name, LoadingScene first. Each builder creates its objects and wires
 * public fields between scripts, often handing the same object or AudioSource to several scripts.
 * Small helpers make the pieces: sprites with a position, tag and layer, panels that start active
 * or inactive, text labels, green particle children and silent clips of a set length.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor holds for the game: the prefabs, made once outside any scene, and the four
/// scenes in build order, each object and public field set as its scene sets them. Art and sound
/// are blank: sprites are plain white, clips are silence of some length.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set on the first Register, so the prefabs and scene builders are made only once per process.
    /// </summary>
    static bool registered;
    /// <summary>
    /// The GameManager prefab from MakePrefabs, kept so that every MainScene build hands the same
    /// one to its Loader.
    /// </summary>
    static GameObject gameManager;

    public static void Register()
    {
        if (registered)
        {
            return;
        }
        registered = true;
        // Prefabs come first because BuildMainScene reads gameManager.
        MakePrefabs();
        // Registration order matters: Host.Start loads index 0 when no scene is named.
        SceneManager.AddScene("LoadingScene", BuildLoadingScene);
        SceneManager.AddScene("TitleScene", BuildTitleScene);
        SceneManager.AddScene("Intro Scene", BuildIntroScene);
        SceneManager.AddScene("MainScene", BuildMainScene);
    }

    // The GameManager prefab that the Loader instantiates, and the prefabs its board lays out.
    static void MakePrefabs()
    {
        GameObject floor = Sprite("Floor", 0f, 0f);
        GameObject wall = Sprite("Wall", 0f, 0f);
        wall.AddComponent<Wall>();
        GameObject outerWall = Sprite("OuterWall", 0f, 0f);
        outerWall.AddComponent<Wall>();

        GameObject enemyDeath = Sprite("EnemyDeath", 0f, 0f);
        enemyDeath.AddComponent<Animator>();
        // The enemy prefab carries the Enemy tag, layer 10 and a collider, and keeps its
        // death-effect prefab in EnemyDeath.
        GameObject ball = Sprite("Ball", 0f, 0f, "Enemy", 10);
        ball.AddComponent<BoxCollider2D>();
        ball.AddComponent<Enemy>().EnemyDeath = enemyDeath;

        gameManager = new GameObject("GameManager");
        gameManager.AddComponent<GameManager>();
        BoardManager board = gameManager.AddComponent<BoardManager>();
        // Each tile array of the board holds a single prefab.
        board.floorTiles = new GameObject[] { floor };
        board.wallTiles = new GameObject[] { wall };
        board.outerWallTiles = new GameObject[] { outerWall };
        board.enemyTiles = new GameObject[] { ball };
        // Each block colour is both the name prefix and the tag. For example, Block("Red") gives
        // "Red Block", tagged Red, on layer 9, with green particles.
        board.blocks = new GameObject[] { Block("Red"), Block("Green"), Block("Blue") };
        // Weapon type 0 comes from a mixed stack, types 1 to 3 from three Red, Green or Blue blocks.
        board.weapons = new GameObject[] { Weapon("Pencil", "Pencil"), Weapon("Bomb", "Bomb"), Weapon("Powder", "Powder"), Weapon("Blue Pencil", "Pencil") };
    }

    static void BuildLoadingScene()
    {
        UIManager0 manager = new GameObject("UIManager").AddComponent<UIManager0>();
        manager.dots = Label("Dots", "");
        manager.resolution = Label("Resolution", "1200 x 960");
    }

    static void BuildTitleScene()
    {
        GameObject picasso = Sprite("Picasso", 0f, 2f);
        // The exit button and text start active and the numbered pages inactive; both managers
        // below get these same objects.
        GameObject exitButton = Panel("Exit Button", true);
        GameObject exitText = Panel("Exit Text", true);
        GameObject one = Panel("One", false);
        GameObject two = Panel("Two", false);
        GameObject three = Panel("Three", false);
        GameObject four = Panel("Four", false);
        // One 0.2-second button sound is shared by UIManager and StoryManager, so either script's
        // Play or Stop shows in the other's isPlaying.
        AudioSource click = Sound("Button Sound", 0.2f, 1f);

        // Guide animation 2: its block falls into Picasso's column, he carries it off and the idle
        // block moves.
        PicassoGuide2 picasso2 = Picasso<PicassoGuide2>("Picasso Guide 2", -1f, -3f);
        BlocksAnim2 block2 = GuideBlock<BlocksAnim2>("Guide Block 2", -1f, 3f);
        IdleBlock idle = Sprite("Idle Block", 0f, 1f).AddComponent<IdleBlock>();
        // The guide's three objects reference each other both ways through public fields.
        block2.picasso = picasso2.gameObject;
        picasso2.block = block2.gameObject;
        picasso2.idle = idle.gameObject;
        idle.picasso = picasso2.gameObject;

        // Guide animation 3, hidden until the intro page shows it. Its Picasso reaches 10 units, so
        // it stands five columns away from guide 2.
        PicassoGuide3 picasso3 = Picasso<PicassoGuide3>("Picasso Guide 3", -6f, -3.5f);
        BlocksAnim3 block3 = GuideBlock<BlocksAnim3>("Guide Block 3", -6f, 3f);
        IdleBlock2 idle2 = Sprite("Idle Block 2", -5f, 1f).AddComponent<IdleBlock2>();
        block3.picasso = picasso3.gameObject;
        picasso3.block = block3.gameObject;
        picasso3.idle = idle2.gameObject;
        idle2.picasso = picasso3.gameObject;
        // These same three objects are also handed to UIManager as its animations.
        GameObject[] animations = { picasso3.gameObject, block3.gameObject, idle2.gameObject };
        foreach (GameObject element in animations)
        {
            // Alpha 0 leaves the objects active and running but invisible, with the colour's RGB
            // still white.
            element.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        }
        // The particle child is found through the block; its start colour stays green with alpha
        // 0, so it is hidden too.
        ParticleSystem.MainModule hidden = block3.GetComponentInChildren<ParticleSystem>().main;
        hidden.startColor = new Color(0f, 1f, 0f, 0f);

        UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
        manager.intro = Panel("Intro", false);
        manager.one = one;
        manager.two = two;
        manager.three = three;
        manager.four = four;
        manager.credits = Panel("Credits", false);
        manager.exit = Panel("Exit", false);
        manager.exitButton = exitButton;
        manager.exitText = exitText;
        manager.menuButtonSound = click;
        manager.picasso = picasso;
        // This is guide 3's block, not guide 2's.
        manager.block = block3.gameObject;
        manager.animations = animations;

        StoryManager story = new GameObject("StoryManager").AddComponent<StoryManager>();
        story.one = one;
        story.two = two;
        story.three = three;
        story.four = four;
        story.exitButton = exitButton;
        story.exitText = exitText;
        story.menuButtonSound = click;
        story.picasso = picasso;
    }

    static void BuildIntroScene()
    {
        UIManager2 manager = new GameObject("UIManager").AddComponent<UIManager2>();
        manager.startTime = Label("Start Time", "");
        manager.countdownSound = Sound("Countdown Sound", 0.2f, 1f);

        // Guide animation 1: Picasso carries the block to the far side, where its particles turn red.
        PicassoGuide1 picasso = Picasso<PicassoGuide1>("Picasso Guide 1", 0f, -3f);
        BlocksAnim block = GuideBlock<BlocksAnim>("Guide Block 1", 0f, 3f);
        picasso.block = block.gameObject;
        block.picasso = picasso.gameObject;
        // UIManager2 holds the guide's block and Picasso through its blockFalling and Pickasso
        // fields.
        manager.blockFalling = block.gameObject;
        manager.Pickasso = picasso.gameObject;
    }

    static void BuildMainScene()
    {
        // The Loader gets the prefab built in MakePrefabs, not a copy made for this scene.
        new GameObject("Loader").AddComponent<Loader>().gameManager = gameManager;
        // Intro and main theme are single AudioSources shared by Player, PauseGame and GameOver;
        // the 300-second theme stays isPlaying for five minutes of unscaled time after Play.
        AudioSource intro = Sound("Intro Music", 5f, 0.9f);
        AudioSource mainTheme = Sound("Main Theme", 300f, 0.9f);
        AudioSource buttons = Sound("Button Sound", 0.2f, 1f);

        // Column 4, two units below the row where blocks land.
        GameObject body = Sprite("Player", 4f, -1f);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        Player player = body.AddComponent<Player>();
        player.intro = intro;
        player.mainTheme = mainTheme;
        player.moving = Sound("Move Sound", 0.2f, 1f);
        player.pick = Sound("Pick Sound", 0.2f, 1f);
        player.loadCannon = Sound("Cannon Sound", 0.5f, 1f);
        player.breakBlock = Sound("Break Sound", 0.3f, 1f);

        GameObject pauser = new GameObject("Pauser");
        pauser.tag = "Pauser";
        PauseGame pause = pauser.AddComponent<PauseGame>();
        pause.pauseButton = Panel("Pause Button", true);
        pause.pauseMenu = Panel("Pause Menu", false);
        pause.controlMenu = Panel("Control Menu", false);
        pause.confirmation = Panel("Quit Confirmation", false);
        pause.restartConfirmation = Panel("Restart Confirmation", false);
        pause.splat = Sound("Splat Sound", 1f, 1f);
        pause.ingame = mainTheme;
        pause.intromusic = intro;
        pause.buttons = buttons;
        pause.newWeapon = Sound("Weapon Sound", 0.5f, 1f);

        GameObject over = new GameObject("GameOver");
        over.tag = "GameOver";
        GameOver gameOver = over.AddComponent<GameOver>();
        // The game-over menu starts inactive. Its restart and quit buttons are active themselves,
        // but once parented to it they stay out of show and click until the menu is activated.
        GameObject menu = Panel("Game Over Menu", false);
        GameObject restart = Panel("Restart Button", true);
        GameObject quit = Panel("Quit Button", true);
        restart.transform.SetParent(menu.transform);
        quit.transform.SetParent(menu.transform);
        // gameOverMenu holds just the menu, while buttonUI lists the two buttons under it.
        gameOver.gameOverMenu = new GameObject[] { menu };
        gameOver.confirmation = Panel("Game Over Confirmation", false);
        gameOver.intromusic = intro;
        gameOver.ingamemusic = mainTheme;
        gameOver.gameoverjingle = Sound("Game Over Jingle", 3f, 1f);
        gameOver.buttons = buttons;
        gameOver.ropes = new GameObject[] { Sprite("Left Rope", -1f, 10f), Sprite("Right Rope", 9f, 10f) };
        gameOver.buttonUI = new GameObject[] { restart, quit };

        new GameObject("AnimationManager").AddComponent<AnimationManager>();
    }

    /// <summary>
    /// Called only from MakePrefabs, so blocks exist only as prefabs.
    /// </summary>
    static GameObject Block(string colour)
    {
        GameObject block = Sprite(colour + " Block", 0f, 0f, colour, 9);
        block.AddComponent<BoxCollider2D>();
        block.AddComponent<Blocks>();
        Particles(block, new Color(0f, 1f, 0f));
        return block;
    }

    /// <summary>
    /// kind becomes the tag, so two weapons can share a tag while their names differ.
    /// </summary>
    static GameObject Weapon(string name, string kind)
    {
        GameObject weapon = Sprite(name, 0f, 0f, kind, 10);
        weapon.AddComponent<BoxCollider2D>();
        weapon.AddComponent<Animator>();
        weapon.AddComponent<Ammo>();
        return weapon;
    }

    static T Picasso<T>(string name, float x, float y) where T : MonoBehaviour
    {
        GameObject picasso = Sprite(name, x, y);
        // MovePosition on this Rigidbody2D moves the object at once, with no gravity or
        // simulation.
        picasso.AddComponent<Rigidbody2D>();
        return picasso.AddComponent<T>();
    }

    static T GuideBlock<T>(string name, float x, float y) where T : MonoBehaviour
    {
        // Guide blocks use layer 9, like the game's blocks, but keep the default tag.
        GameObject block = Sprite(name, x, y, "Untagged", 9);
        block.AddComponent<BoxCollider2D>();
        Particles(block, new Color(0f, 1f, 0f));
        return block.AddComponent<T>();
    }

    /// <summary>
    /// Every object built by the helpers above starts here: a SpriteRenderer, whose colour the show
    /// command prints, and a position with z 0.
    /// </summary>
    static GameObject Sprite(string name, float x, float y, string tag = "Untagged", int layer = 0)
    {
        GameObject sprite = new GameObject(name);
        sprite.transform.position = new Vector3(x, y, 0f);
        sprite.tag = tag;
        sprite.layer = layer;
        sprite.AddComponent<SpriteRenderer>();
        return sprite;
    }

    static void Particles(GameObject parent, Color colour)
    {
        GameObject particles = new GameObject("Particles");
        // SetParent with false keeps the local position at zero, so the particles sit at the
        // parent's position.
        particles.transform.SetParent(parent.transform, false);
        ParticleSystem.MainModule main = particles.AddComponent<ParticleSystem>().main;
        main.startColor = colour;
    }

    static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name);
        // Inactive panels, and all under them, are skipped by Host.ActiveObjects, so show and
        // click reach them only once something activates them.
        panel.SetActive(active);
        return panel;
    }

    static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A blank clip: silence of that many seconds.
    static AudioSource Sound(string name, float seconds, float volume)
    {
        AudioSource source = new GameObject(name).AddComponent<AudioSource>();
        // Samples are seconds times 44100 at 44100 Hz in one channel, so the clip's length comes
        // back as the seconds; 0.2 gives 8820 samples, which is 0.2 seconds.
        source.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        source.volume = volume;
        return source;
    }
}
