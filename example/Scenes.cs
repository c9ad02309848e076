// The host's part of Unity: builds the two scenes of the build settings in code, with the values that the
// editor would have serialized, and sets the layer collision matrix of the project settings.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These are layer numbers for GameObject.layer. Each must stay below 32, since
    /// Physics2D.Linecast tests a mask against 1 &lt;&lt; layer.
    /// </summary>
    const int EnemyLayer = 8, PlayerLayer = 9, FireBallLayer = 10;

    public static void Register()
    {
        // Index 0 builds the menu and any other index builds the game, so LoadScene(1) and
        // LoadScene(7) give the same scene.
        SceneManager.build = index =>
        {
            if (index == 0)
            {
                Menu();
            }
            else
            {
                Game();
            }
        };
        // Fireballs touch enemies only.
        for (int layer = 0; layer < 32; layer++)
        {
            // Layer 10 with itself is ignored too, so fireballs never touch each other.
            // IgnoreLayerCollision stores both orders, so Contacts skips a pair whichever collider
            // comes first.
            if (layer != EnemyLayer)
            {
                Physics2D.IgnoreLayerCollision(FireBallLayer, layer);
            }
        }
    }

    static void Menu()
    {
        // Loading a scene destroys every root, so each scene makes its own camera. The MainCamera
        // tag is what Camera.main searches for.
        MainCamera();
        MainMenu menu = Make("Main Menu", 0, 0).AddComponent<MainMenu>();
        Button("Play", menu.transform).onClick = menu.PlayGame;
        Button("Quit", menu.transform).onClick = menu.QuitGame;
    }

    static void Game()
    {
        Camera camera = MainCamera();
        // Prefabs stay out of the scene under an inactive holder until they are instantiated.
        Transform prefabs = Make("Prefabs", 0, 0).transform;
        // Only the holder is inactive, and Scene() skips it and everything under it, so prefabs
        // get no Start, Update or contacts. The prefabs themselves keep activeSelf true, and
        // Instantiate copies that flag, so their copies run.
        prefabs.gameObject.SetActive(false);

        GameController controller = Make("Game Controller", 0, 0).AddComponent<GameController>();
        Set(controller, "scoreText", Label("Score Text", -8, 4.5f, null));
        Set(controller, "overText", Label("Over Text", 0, 1, null));
        Set(controller, "resetText", Label("Reset Text", 0, 0, null));
        Set(controller, "winText", Label("Win Text", 0, 1, null));
        Set(controller, "winResetText", Label("Win Reset Text", 0, 0, null));
        Set(controller, "overDecoration", Sprite(Make("Over Decoration", 0, 0.5f), 8, 3).gameObject);
        Set(controller, "winDecoration", Sprite(Make("Win Decoration", 0, 0.5f), 8, 3).gameObject);

        // The castle object carries the sprite and Health but no collider. Its hit box is the 1 x
        // 6 child made below.
        GameObject castle = Sprite(Make("Castle", 7.5f, -2), 4, 6).gameObject;
        Health castleHealth = castle.AddComponent<Health>();
        Set(castleHealth, "maxHealth", 100f);
        Set(castleHealth, "healthBar", Make("Castle Health", 7.5f, 1.5f).AddComponent<Slider>());
        Collider(Make("castle 1_2", 6, -3, castle.transform), 1, 6);
        Set(controller, "castle", castle);

        // The shooters' targetsParent names this object, so the two strings must stay equal.
        Make("Enemies", 0, 0);
        GameObject killZone = Make("Kill Zone", 10.5f, 0);
        // This is a 1 x 20 trigger at x 10.5. KillOnTouch gets OnTriggerEnter2D for any collider
        // entering it whose layer pair is not ignored, which leaves out fireballs.
        Collider(killZone, 1, 20).isTrigger = true;
        killZone.AddComponent<KillOnTouch>();
        EnemySpawner spawner = Make("Spawner", -11, -6.5f).AddComponent<EnemySpawner>();
        // The Statue has health 10, gives 10 points and deals 2 damage. The Mythical Statue has
        // health 1000, gives 50 points, deals 10 damage and is twice as tall. Both sit under the
        // inactive holder, so they act only once copied.
        spawner.enemy = Enemy("Statue", prefabs, 10, 10, 2, false);
        spawner.bigEnemy = Enemy("Mythical Statue", prefabs, 1000, 50, 10, true);
        spawner.spawntime = 2;

        GameObject player = Make("Player", -3, -3);
        player.layer = PlayerLayer;
        Sprite(player, 1, 2);
        Collider(player, 1, 2);
        // The player is on layer 9, which is ignored only against the fireball layer.
        player.AddComponent<PlayerMovement>().movementSpeed = 4;
        PlayerAttack attack = player.AddComponent<PlayerAttack>();
        attack.damage = 3;
        attack.attackRange = 2.5f;
        attack.view = camera;
        attack.swingSound = player.AddComponent<AudioSource>();
        Set(controller, "player", player);

        GameObject fireBall = Projectile("Fireball", prefabs);
        fireBall.layer = FireBallLayer;
        // Only the fireball gets a collider, a 0.5 x 0.5 trigger on the fireball layer. The potion
        // has none and stays on layer 0, marked only by its "AOE" tag.
        Collider(fireBall, 0.5f, 0.5f).isTrigger = true;
        GameObject potion = Projectile("Potion", prefabs);
        potion.tag = "AOE";
        GameObject brother = Make("Brother", 7, 1);
        brother.tag = "brother";
        // The brother fires the fireball with interval 3 and range 12, and the sister fires the
        // potion with interval 4 and range 10. Both share the same castle and the "Enemies" target
        // parent.
        Shoot brotherShoot = Shooter(brother, fireBall, castle, 3, 12);
        GameObject sister = Make("Sister", 8.5f, 0);
        Make("Sister Staff", 8.5f, 0, sister.transform);
        Shoot sisterShoot = Shooter(sister, potion, castle, 4, 10);

        GameObject store = Make("Store", 0, 0);
        Set(controller, "store", store);
        Transform panel = Make("Shop Panel", 0, 0, store.transform).transform;
        WaveHandler waves = Make("Wave Handler", 0, 0).AddComponent<WaveHandler>();
        waves.waveTime = 20;
        waves.lastWave = 5;
        waves.spawner = spawner;
        waves.buttons = panel.gameObject;
        waves.controller = controller;
        // These are the FireBall components of the prefabs themselves, not of any copy.
        waves.brotherFireball = fireBall.GetComponent<FireBall>();
        waves.sisterPotion = potion.GetComponent<FireBall>();
        waves.player = attack;
        waves.sisterShoot = sisterShoot;
        waves.brotherShoot = brotherShoot;
        waves.playerUpgrade = ShopButton("Player", panel, waves);
        waves.brotherUpgrade = ShopButton("Brother", panel, waves);
        waves.sisterAOEUpgrade = ShopButton("SisterAoE", panel, waves);
        waves.sisterDamageUpgrade = ShopButton("SisterDamage", panel, waves);
        waves.sisterRoFUpgrade = ShopButton("SisterRoF", panel, waves);
        waves.brotherRoFUpgrade = ShopButton("BrotherRoF", panel, waves);
        waves.doneShopping = ShopButton("Done", panel, waves);
        waves.playerPriceText = Label("Player Price", 0, 0, panel);
        waves.broDamPriceText = Label("Brother Price", 0, 0, panel);
        waves.sisAoePriceText = Label("SisterAoE Price", 0, 0, panel);
        waves.sisDamPriceText = Label("SisterDamage Price", 0, 0, panel);
        waves.sisRofPriceText = Label("SisterRoF Price", 0, 0, panel);
        waves.broRofPriceText = Label("BrotherRoF Price", 0, 0, panel);

        GameObject marker = Make("Marker", 0, 0);
        Sprite(marker, 1, 1);
        // The marker is handed the brother's Shoot, the same one WaveHandler holds.
        marker.AddComponent<RandomizePosition>().shootyshootyshootshootshotttyhtoth = brotherShoot;
    }

    // A statue: its first child holds the health bar, its second marks its feet for DrawSorting.
    static GameObject Enemy(string name, Transform prefabs, float health, int points, int damage, bool big)
    {
        // A statue is 1 x 3 and a big one 2 x 6. The bar floats 0.3 above the head, at y 1.8 for a
        // statue, and the feet sit at -1.5.
        float height = big ? 6 : 3;
        GameObject enemy = Make(name, 0, 0, prefabs);
        enemy.layer = EnemyLayer;
        enemy.tag = "Enemy";
        Sprite(enemy, height / 3, height);
        Collider(enemy, height / 3, height);
        // The bar is made before the feet, so it is child 0 and the feet are child 1. Swapping
        // these two calls breaks the child order that the comment above relies on.
        Slider bar = Make(name + " Health", 0, height / 2 + 0.3f, enemy.transform).AddComponent<Slider>();
        Make(name + " Feet", 0, -height / 2, enemy.transform);
        EnemyMovement movement = enemy.AddComponent<EnemyMovement>();
        // The Animator is added here and handed to EnemyMovement, so both refer to the same
        // component.
        movement.anim = enemy.AddComponent<Animator>();
        movement.bigBoi = big;
        Attack attack = enemy.AddComponent<Attack>();
        Set(attack, "attackSeconds", 1);
        Set(attack, "damage", damage);
        attack.swingSound = enemy.AddComponent<AudioSource>();
        Health enemyHealth = enemy.AddComponent<Health>();
        Set(enemyHealth, "maxHealth", health);
        Set(enemyHealth, "healthBar", bar);
        Set(enemyHealth, "pointValue", points);
        enemy.AddComponent<DrawSorting>();
        return enemy;
    }

    static GameObject Projectile(string name, Transform prefabs)
    {
        GameObject projectile = Make(name, 0, 0, prefabs);
        Sprite(projectile, 0.5f, 0.5f);
        projectile.AddComponent<Animator>();
        // Every projectile has a sprite, an Animator and an AudioSource. The collider and layer
        // are left to the caller.
        projectile.AddComponent<FireBall>().fireSound = projectile.AddComponent<AudioSource>();
        return projectile;
    }

    static Shoot Shooter(GameObject shooter, GameObject projectile, GameObject castle, float interval, int range)
    {
        Sprite(shooter, 1, 2);
        shooter.AddComponent<Animator>();
        Shoot shoot = shooter.AddComponent<Shoot>();
        shoot.fireBall = projectile;
        shoot.castle = castle;
        shoot.shootinterval = interval;
        shoot.range = range;
        shoot.targetsParent = "Enemies";
        return shoot;
    }

    static GameObject ShopButton(string name, Transform panel, WaveHandler waves)
    {
        Button button = Button(name, panel);
        // The lambda captures this button, so CheckButton receives the one that was clicked.
        button.onClick = () => waves.CheckButton(button);
        return button.gameObject;
    }

    static Button Button(string name, Transform parent)
    {
        // A button is a Text label with a Button on the same object. Its text is its name, so Look
        // prints it and the host's "button" command finds it by that name.
        Button button = Label(name, 0, 0, parent).gameObject.AddComponent<Button>();
        button.GetComponent<Text>().text = name;
        return button;
    }

    static Camera MainCamera()
    {
        GameObject camera = Make("Main Camera", 0, 0);
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static Text Label(string name, float x, float y, Transform parent)
    {
        return Make(name, x, y, parent).AddComponent<Text>();
    }

    static SpriteRenderer Sprite(GameObject obj, float width, float height)
    {
        SpriteRenderer sprite = obj.AddComponent<SpriteRenderer>();
        sprite.size = new Vector2(width, height);
        return sprite;
    }

    static Collider2D Collider(GameObject obj, float width, float height)
    {
        Collider2D collider = obj.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    // Private serialized fields are set the way Unity's loader does, by reflection.
    static void Set(object target, string field, object value)
    {
        // GetField returns null for a wrong name, and SetValue then throws NullReferenceException.
        // A value of another type, such as an int for a float field, makes SetValue throw
        // ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
