/*
 * Each test drives the example through Program.Command strings (button presses, key holds, mouse
 * moves, clicks and waits in seconds), then checks the scene it leaves. The small helpers share
 * the static engine state: Play restarts it, Statue and MouseAt set up the scene, and Until
 * advances it frame by frame. The tests read the result through the stub's object-to-bool
 * conversion, where a null or destroyed object counts as false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes through its typed commands, as a player does.
public class GameTests
{
    /// <summary>
    /// Restarts the program and presses Play, then switches off each named object with
    /// SetActive(false), so a test can run without one or both helpers.
    /// </summary>
    static void Play(params string[] idle)
    {
        Program.Start();
        Program.Command("button Play");
        foreach (string name in idle)
        {
            GameObject.Find(name).SetActive(false);
        }
    }

    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static int Score
    {
        // Read anew on each use, so a reload that replaces the controller is picked up.
        get { return Find<GameController>("Game Controller").Score; }
    }

    // A statue placed under "Enemies", as the spawner places them.
    static GameObject Statue(float x, float y, bool big = false)
    {
        EnemySpawner spawner = Find<EnemySpawner>("Spawner");
        // The statue is parented under Enemies, so the position set next is turned into a local
        // position relative to that parent by the Transform setter.
        GameObject statue = UnityEngine.Object.Instantiate(big ? spawner.bigEnemy : spawner.enemy, GameObject.Find("Enemies").transform);
        statue.transform.position = new Vector3(x, y, 0);
        return statue;
    }

    static float Bar(GameObject statue)
    {
        // The first child's Slider; the tests treat 1 as untouched and lower values as damage
        // taken.
        return statue.transform.GetChild(0).GetComponent<Slider>().value;
    }

    static void MouseAt(Vector2 world)
    {
        // Maps world units to screen pixels at 100 per unit around (1000, 500): world (-1.5, -3)
        // becomes "mouse 850 200".
        Program.Command(FormattableString.Invariant($"mouse {world.x * 100 + 1000} {world.y * 100 + 500}"));
    }

    static void Until(Func<bool> done)
    {
        // At most 20000 frames of 0.02 s, about 400 seconds of game time; the assert after the
        // loop fails if done never holds.
        for (int frame = 0; frame < 20000 && !done(); frame++)
        {
            Program.Command("wait 0.02");
        }
        Assert.True(done());
    }

    [Fact]
    public void MenuPlaysAndQuits()
    {
        Play();
        Assert.True(GameObject.Find("Game Controller"));
        // A second Start returns to the menu, and quitting is hooked only after it, so only the
        // Quit press can set the flag.
        Program.Start();
        bool quit = false;
        Application.quitting += () => quit = true;
        Program.Command("button Quit");
        Assert.True(quit);
    }

    [Fact]
    public void KeysWalkThePlayer()
    {
        Play();
        // Holds W and D together for one second; the player ends near (1, 1), within 0.05.
        Program.Command("hold wd 1");
        Assert.Equal(1f, Find<Transform>("Player").position.x, 0.05f);
        Assert.Equal(1f, Find<Transform>("Player").position.y, 0.05f);
    }

    [Fact]
    public void ClickStrikesTheStatueUnderTheCursorWithinRange()
    {
        Play("Brother", "Sister");
        GameObject near = Statue(-1.5f, -3);
        // The near statue sits at screen (850, 200), close enough to the player to be struck: one
        // frame after the click its bar is 0.7.
        MouseAt(near.transform.position);
        Program.Command("click");
        Program.Command("wait 0.02");
        Assert.Equal(0.7f, Bar(near), 0.001f);
        Assert.True(Find<AudioSource>("Player").isPlaying);
        Assert.False(Find<SpriteRenderer>("Player").flipX);

        GameObject far = Statue(-3, 2);
        MouseAt(far.transform.position);
        Program.Command("click");
        Program.Command("wait 0.02");
        // The far statue at (-3, 2) is under the cursor but out of range, so its bar stays full.
        Assert.Equal(1f, Bar(far));
        MouseAt(new Vector2(-8, -3));
        // A cursor far to the left flips the player's sprite.
        Assert.True(Find<SpriteRenderer>("Player").flipX);
    }

    [Fact]
    public void SpawnerPlacesStatuesAndBigOnesHigherButNoneAtTheEndOfAWave()
    {
        Play("Brother", "Sister");
        Program.Command("wait 6");
        Transform enemies = GameObject.Find("Enemies").transform;
        EnemySpawner spawner = Find<EnemySpawner>("Spawner");
        Assert.True(enemies.childCount > 0);
        spawner.endOfWave = true;
        // With endOfWave set, six seconds add no statues, which the count before and after checks.
        spawner.spawnLower = spawner.spawnUpper = 0.01f;
        int count = enemies.childCount;
        Program.Command("wait 6");
        Assert.Equal(count, enemies.childCount);

        spawner.endOfWave = false;
        spawner.bigBois = true;
        Program.Command("wait 6");
        int big = 0;
        for (int i = count; i < enemies.childCount; i++)
        {
            Transform statue = enemies.GetChild(i);
            bool isBig = statue.GetComponent<EnemyMovement>().bigBoi;
            big += isBig ? 1 : 0;
            // Height above the spawner, with a big statue's extra 3 units taken off; every new
            // statue must fall in 1.4 to 4.45.
            float lift = statue.position.y - spawner.transform.position.y - (isBig ? 3 : 0);
            Assert.InRange(lift, 1.4f, 4.45f);
        }
        // At least 3 big statues and at most 15% of the new ones: 40 new statues allow up to 6.
        Assert.InRange(big, 3, (enemies.childCount - count) * 15 / 100);
    }

    [Fact]
    public void StatuesBesiegeTheCastleAndWalkOnIntoTheKillZoneWhenItIsGone()
    {
        Play("Brother", "Sister");
        GameObject statue = Statue(4, -3);
        Program.Command("wait 2.5");
        // Starting at x = 4, the statue stops near x = 5 within 2.5 s and attacks, taking the
        // castle bar to 0.98.
        Assert.InRange(statue.transform.position.x, 4.9f, 5.1f);
        Assert.True(statue.GetComponent<Animator>().GetBool("attack"));
        Assert.True(statue.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.98f, Find<Slider>("Castle Health").value, 0.001f);

        UnityEngine.Object.Destroy(GameObject.Find("Castle"));
        // Reset by hand so that a later true would show a new attack; with the castle gone it
        // stays false, and within 4.5 s more the statue is gone.
        statue.GetComponent<AudioSource>().isPlaying = false;
        Program.Command("wait 1.5");
        Assert.False(statue.GetComponent<AudioSource>().isPlaying);
        Program.Command("wait 4.5");
        Assert.False(statue);
    }

    [Fact]
    public void CastleFallsToDefeatAndOnlyThenRReloads()
    {
        Play("Brother", "Sister");
        GameObject controller = GameObject.Find("Game Controller");
        // Before defeat R reloads nothing: the controller survives.
        Program.Command("press r");
        Assert.True(controller);

        Statue(4, -3, true);
        Program.Command("wait 12");
        Assert.False(GameObject.Find("Castle"));
        Assert.Equal(0f, Find<Slider>("Castle Health").value);
        Assert.Equal("Defeated", Find<Text>("Over Text").text);
        Assert.Equal("Press R to reset", Find<Text>("Reset Text").text);
        Program.Command("hold d 0.5");
        // After defeat, half a second of D leaves the player at x = -3.
        Assert.Equal(-3f, Find<Transform>("Player").position.x);

        Program.Command("press r");
        // R now reloads: the old controller is destroyed and a new Castle is present.
        Assert.False(controller);
        Assert.True(GameObject.Find("Castle"));
    }

    [Fact]
    public void DeadStatueScoresOnce()
    {
        Play("Brother", "Sister");
        GameObject statue = Statue(0, -3);
        Program.Command("wait 0.02");
        // Two lethal hits in the same frame must add the statue's 10 points once, not 20.
        statue.GetComponent<Health>().DoDamage(10);
        statue.GetComponent<Health>().DoDamage(10);
        Program.Command("wait 0.02");
        Assert.False(statue);
        Assert.Equal(10, Score);
    }

    [Fact]
    public void BrotherFireballKillsAStatueOrEndsOnItsTarget()
    {
        Play("Sister");
        Program.Command("wait 0.02");
        GameObject statue = Statue(-2, -3);
        Program.Command("wait 0.1");
        GameObject fireBall = GameObject.Find("Fireball");
        Assert.True(fireBall);
        Program.Command("wait 2.5");
        Assert.False(statue);
        Assert.False(fireBall);
        Assert.Equal(10, Score);

        statue = Statue(-2, -3);
        Program.Command("wait 0.5");
        fireBall = GameObject.Find("Fireball");
        // The second fireball loses its statue in flight and must still end within 2 s.
        UnityEngine.Object.Destroy(statue);
        Program.Command("wait 2");
        Assert.False(fireBall);
    }

    [Fact]
    public void BrotherAimsAtABigStatueBeforeANearerSmallOne()
    {
        Play("Sister");
        Program.Command("wait 0.02");
        GameObject small = Statue(3, -3);
        GameObject big = Statue(-8, 0, true);
        Program.Command("wait 0.04");
        Vector2 target = Find<FireBall>("Fireball").target;
        Assert.Equal(-8f, target.x, 0.05f);
        // Aimed at the big statue at (-8, 0), though the small one at (3, -3) is nearer; the
        // target point is (-8, -2).
        Assert.Equal(-2f, target.y, 0.001f);
        Program.Command("wait 2.8");
        // The hit leaves the big statue at 0.6 and the small one untouched.
        Assert.Equal(0.6f, Bar(big), 0.001f);
        Assert.Equal(1f, Bar(small));
    }

    [Fact]
    public void PotionHurtsStatuesWithinItsRangeOnce()
    {
        Play("Brother");
        Program.Command("wait 0.02");
        GameObject target = Statue(0, -3), near = Statue(-0.5f, -3), far = Statue(-4, -3);
        // Scanned last and out of range, a big statue leaves the aim alone.
        Statue(-8, 0, true);
        Program.Command("wait 0.1");
        GameObject potion = GameObject.Find("Potion");
        Program.Command("wait 1.4");
        // The potion bursts within 1.5 s and is gone a second later; the statues at x = 0 and x =
        // -0.5 both drop to 0.7, the one at x = -4 is out of range.
        Assert.True(potion.GetComponent<Animator>().GetBool("boom"));
        Program.Command("wait 1");
        Assert.False(potion);
        Assert.Equal(0.7f, Bar(target), 0.001f);
        Assert.Equal(0.7f, Bar(near), 0.001f);
        Assert.Equal(1f, Bar(far));
    }

    [Fact]
    public void ClearedWavesScoreAndOpenTheShopWithTimeStopped()
    {
        Play();
        WaveHandler waves = Find<WaveHandler>("Wave Handler");
        EnemySpawner spawner = Find<EnemySpawner>("Spawner");
        GameObject panel = GameObject.Find("Shop Panel");
        Program.Command("wait 0.02");
        for (int wave = 1; wave <= 2; wave++)
        {
            float spawnLower = spawner.spawnLower;
            int score = 0;
            Until(() =>
            {
                // Follows the score until the shop opens, then keeps the last value from before,
                // so the difference is the wave's bonus: 100 for wave 1, 200 for wave 2.
                score = panel.active ? score : Score;
                return panel.active;
            });
            Assert.Equal(wave * 100, Score - score);
            Assert.Equal(0, GameObject.Find("Enemies").transform.childCount);
            Assert.Equal(0f, Time.timeScale);
            // spawnLower is read at the start of each wave and must be lower after the shop opens.
            Assert.True(spawner.spawnLower < spawnLower);
            Program.Command("button Done");
            Assert.False(spawner.endOfWave);
        }
        // Two cleared waves leave the handler on wave 3, with big statues switched on.
        Assert.Equal(3, waves.wave);
        Assert.True(spawner.bigBois);
    }

    // A one-second first wave ends before the first statue comes, so the shop opens with a score of 100.
    static void OpenFirstShop()
    {
        Play();
        Find<WaveHandler>("Wave Handler").waveTime = 1;
        Program.Command("wait 0.02");
        // The lambda's GameObject turns into bool through the stub's conversion, so it holds once
        // Find returns the panel.
        Until(() => GameObject.Find("Shop Panel"));
    }

    [Fact]
    public void ShopSellsUpgradesForTheScoreAndDoneRaisesPrices()
    {
        OpenFirstShop();
        Assert.Equal(100, Score);
        Program.Command("button Player");
        // One Player upgrade costs 15 (100 to 85) and sets damage to 4; after Done, time runs
        // again and the next shop asks 19 and 13.
        Assert.Equal(4, Find<PlayerAttack>("Player").damage);
        Assert.Equal(85, Score);
        Program.Command("button Done");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameObject.Find("Shop Panel"));
        Until(() => GameObject.Find("Shop Panel"));
        Assert.Equal("19", Find<Text>("Player Price").text);
        Assert.Equal("13", Find<Text>("Brother Price").text);
    }

    [Fact]
    public void ShopRefusesCappedAndUncoveredUpgrades()
    {
        OpenFirstShop();
        Shoot brother = Find<Shoot>("Brother");
        for (int press = 0; press < 3; press++)
        {
            Program.Command("button BrotherRoF");
        }
        // Three presses cost 40 in all and leave the interval at 1.
        Assert.Equal(1f, brother.shootinterval);
        Assert.Equal(60, Score);

        for (int press = 0; press < 3; press++)
        {
            Program.Command("button SisterAoE");
        }
        // Three SisterAoE presses spend the remaining 60 and leave aoeRange at 2.4.
        Assert.Equal(0, Score);
        Assert.Equal(2.4f, Find<WaveHandler>("Wave Handler").sisterPotion.aoeRange, 0.001f);
    }

    [Fact]
    public void ClearingTheLastWaveIsVictory()
    {
        Play();
        WaveHandler waves = Find<WaveHandler>("Wave Handler");
        // With one one-second wave, clearing it shows Victory, removes the Store and sets the
        // player's speed to 0; R then empties the text.
        waves.lastWave = 1;
        waves.waveTime = 1;
        Until(() => Find<Text>("Win Text").text == "Victory");
        Assert.Equal("Press R to reset", Find<Text>("Win Reset Text").text);
        Assert.False(GameObject.Find("Store"));
        Assert.Equal(0f, Find<PlayerMovement>("Player").movementSpeed);
        Program.Command("press r");
        Assert.Equal("", Find<Text>("Win Text").text);
    }

    [Fact]
    public void SortingOrderFollowsTheFeetThenTheObject()
    {
        Play("Brother", "Sister");
        GameObject statue = Statue(0, -1);
        Program.Command("wait 0.04");
        // At y = -1 the order is 250; once child 1 is destroyed it changes to 100.
        Assert.Equal(250, statue.GetComponent<SpriteRenderer>().sortingOrder);
        UnityEngine.Object.Destroy(statue.transform.GetChild(1).gameObject);
        Program.Command("wait 0.04");
        Assert.Equal(100, statue.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void MarkerStartsAtTheCursorAndMovesThereOnFWithinItsBounds()
    {
        Play();
        MouseAt(new Vector2(-5, -3));
        Assert.Equal(-5f, Find<Transform>("Marker").position.x, 0.001f);
        Assert.Equal(-3f, Find<Transform>("Marker").position.y, 0.001f);
        MouseAt(new Vector2(9, 4));
        Program.Command("press f");
        // Pressing F moves the marker to the cursor kept in bounds: (9, 4) gives (3, -1.2) and
        // (-10, -5) gives (-9, -5).
        Assert.Equal(3f, Find<Transform>("Marker").position.x);
        Assert.Equal(-1.2f, Find<Transform>("Marker").position.y);
        MouseAt(new Vector2(-10, -5));
        Program.Command("press f");
        Assert.Equal(-9f, Find<Transform>("Marker").position.x);
        Assert.Equal(-5f, Find<Transform>("Marker").position.y);
    }
}
