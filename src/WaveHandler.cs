/*
 * Runs a timed wave loop with a pause-and-shop step between waves. Start sets prices, attack stats
 * and spawn intervals, then calls StartNextWave, which advances the wave and starts
 * WaitForNextWave. After waveTime seconds that coroutine sets spawner.endOfWave and hands off to
 * WaitFor0Enemies, which polls the enemiesPresent flag that Update refreshes every frame. Once the
 * Enemies container is empty, the wave is scored and Shop pauses time and opens the buttons.
 * CheckButton handles the purchases, and the done button resumes time and clears endOfWave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveHandler : MonoBehaviour
{
    public int wave;
    public int waveTime;
    public int lastWave;
    float spawnTimeDecrementLower;
    float spawnTimeDecrementUpper;
    public EnemySpawner spawner;
    public GameObject enemyContainer;
    /// <summary>
    /// Recomputed every frame in Update and polled by WaitFor0Enemies.
    /// </summary>
    bool enemiesPresent;
    int pCost;
    int bRoFCost;
    int sRoFCost;
    int sDCost;
    int bDCost;
    int sAoECost;
    public GameObject buttons;

    public GameObject playerUpgrade;
    public GameObject brotherUpgrade;
    public GameObject sisterAOEUpgrade;
    public GameObject sisterDamageUpgrade;
    public GameObject sisterRoFUpgrade;
    public GameObject brotherRoFUpgrade;
    public GameObject doneShopping;

    public Text playerPriceText;
    public Text broDamPriceText;
    public Text sisAoePriceText;
    public Text sisDamPriceText;
    public Text sisRofPriceText;
    public Text broRofPriceText;

    public GameController controller;

    public bool amDoneShopping;

    //Player Attacks
    public FireBall brotherFireball;
    public FireBall sisterPotion;

    public PlayerAttack player;
    public Shoot sisterShoot;
    public Shoot brotherShoot;


    // Start is called before the first frame update
    void Start()
    {
        enemyContainer = GameObject.Find("Enemies");
        pCost =  15;
        bRoFCost = 20;
        sRoFCost = 20;
        sDCost = 10;
        bDCost = 10;
        sAoECost = 30;
        brotherFireball.damage = 400;
        sisterPotion.damage = 3;
        sisterPotion.aoeRange = 2;
        amDoneShopping = false;
        buttons.active = false;
        Time.timeScale = 1;
        spawner.spawnLower = 6;
        spawner.spawnUpper = 8;
        // Divides by lastWave; these fields are only passed on to DecrementSpawnTimes.
        spawnTimeDecrementLower = (spawner.spawnLower - 0.1f) / lastWave;
        spawnTimeDecrementUpper = (spawner.spawnUpper - 0.3f) / lastWave;
        
        StartNextWave();
    }


    //Called when another wave needs to be started
    void StartNextWave(){
        playerPriceText.text = "" + pCost;
        broDamPriceText.text ="" + bDCost;
        sisAoePriceText.text = "" + sAoECost;
        sisDamPriceText.text = "" + sDCost;
        sisRofPriceText.text = "" + sRoFCost;
        broRofPriceText.text = "" + bRoFCost;

        // Once wave equals lastWave the counter stops and GameController.Win is called instead.
        // The coroutine below still starts either way.
        if(wave != lastWave){
            wave++;
            DecrementSpawnTimes(spawnTimeDecrementLower, spawnTimeDecrementUpper);
        }

        else{
            GameObject.Find("Game Controller").GetComponent<GameController>().Win();
        }
        // Wave 1 is reached on the first call from Start, so bigBois turns on with the third wave.
        if(wave == 3){
            spawner.bigBois = true;
        }
        Debug.Log("Wave: " + wave);
        StartCoroutine(WaitForNextWave());
    }


    //Decreases the time (in seconds) between spawns by shrinking the lower and upper intervals of spawnTime
    void DecrementSpawnTimes(float lower, float upper){
        // Each wave divides both bounds by 1.5. From 6 and 8 in Start, wave 1 gives 4 and about
        // 5.33.
        spawner.spawnLower /= 1.5f;
        spawner.spawnUpper /= 1.5f;
    }

    void Update(){
        // Counts only direct children of the Enemies object.
        enemiesPresent = enemyContainer.transform.childCount > 0;
    }

    public void CheckButton(Button button){
        Debug.Log("yup");
        // Affordability is checked against the score before any purchase in this call.
        bool playerDam = (pCost <= controller.Score);
        bool brotherRoF = (bRoFCost <= controller.Score);
        bool sisterRoF = (sRoFCost <= controller.Score);
        bool sisterAoE = (sAoECost <= controller.Score);
        bool brotherDam = (bDCost <= controller.Score);
        bool sisterDam = (sDCost <= controller.Score);

        // Buttons are matched by GameObject name, so each shop button must share its name with the
        // matching field's object.
        if(button.name.Equals(doneShopping.name)){
            button = null;
            Time.timeScale = 1;
            buttons.active = false;
            Debug.Log("Done button");
            // Each price rises by 30%, truncated: 15 becomes 19 and 10 becomes 13.
            pCost += (int)(0.3F*pCost);
            bRoFCost += (int)(0.3F*bRoFCost);
            sRoFCost += (int)(0.3F*sRoFCost);
            sDCost += (int)(0.3F*sDCost);
            bDCost += (int)(0.3F*bDCost);
            sAoECost += (int)(0.3F*sAoECost);
            spawner.endOfWave = false;

        }
        else if(button.name.Equals(playerUpgrade.name) && playerDam && player.damage < 10){
            button = null;
            player.damage++;
            controller.AddScore(-pCost);
        }
        else if(button.name.Equals(brotherUpgrade.name) && brotherDam && brotherFireball.damage < 500){
            button = null;
            brotherFireball.damage += 20;
            controller.AddScore(-bDCost);
        }
        else if(button.name.Equals(sisterDamageUpgrade.name) && sisterDam && sisterPotion.damage < 10){
            button = null;
            sisterPotion.damage++;
            controller.AddScore(-sDCost);
        }
        else if(button.name.Equals(sisterAOEUpgrade.name) && sisterAoE && sisterPotion.aoeRange < 5){
            button = null;
            // From 2 in steps of 0.2, purchases stop once the range reaches 5 or more.
            sisterPotion.aoeRange += 0.2F;
            controller.AddScore(-sAoECost);
        }
        else if(button.name.Equals(brotherRoFUpgrade.name) && brotherRoF && brotherShoot.shootinterval > 1){
            button = null;
            brotherShoot.shootinterval -= 1;
            controller.AddScore(-bRoFCost);
        }
        else if(button.name.Equals(sisterRoFUpgrade.name)){
            if(sisterRoF && sisterShoot.shootinterval > 1){
                button = null;
                sisterShoot.shootinterval -= 1;
                controller.AddScore(-sRoFCost);
            }
        }
    }


    void Shop(){
        buttons.active = true;
        // A time scale of 0 stops the scaled WaitForSeconds timer, so the next wave's countdown
        // only runs after the done button restores it.
        Time.timeScale = 0;
        
        // The next wave starts here, while still paused, so the price texts are refreshed before
        // the done button raises the costs.
        StartNextWave();
    }

    IEnumerator WaitForNextWave(){
        yield return new WaitForSeconds(waveTime);
        spawner.endOfWave = true;
        Debug.Log("Yo");
        StartCoroutine(WaitFor0Enemies());
    }

    IEnumerator WaitFor0Enemies(){
        while(enemiesPresent){
            yield return null;
        }
        // The reward grows with the wave: 100 points per wave number, so wave 4 gives 400.
        controller.AddScore(wave*100);
        Shop();
    }
}
