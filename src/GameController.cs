/*
 * Tracks a score and the end of a round: Start resets the texts and decorations, AddScore
 * accumulates points, and Defeated or Win show an end message, freeze the player and let R reload
 * build scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    [SerializeField] private int score;
    [SerializeField] private Text scoreText;
    [SerializeField] private Text overText;
    [SerializeField] private Text resetText;
    [SerializeField] private Text winResetText;
    [SerializeField] private Text winText;
    [SerializeField] private GameObject overDecoration;
    [SerializeField] private GameObject winDecoration;
    [SerializeField] private GameObject castle;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject store;

    /// <summary>
    /// Set by Defeated and Win respectively; either one being true is what lets R restart.
    /// </summary>
    private bool castleDead;
    private bool haveWon;

    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        scoreText.text = "Score: " + score;
        castleDead = false;
        haveWon = false;
        overText.text = "";
        winText.text = "";
        resetText.text = "";
        winResetText.text = "";
        overDecoration.SetActive(false);
        winDecoration.SetActive(false);
        this.store.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("r"))
        {
            if ((this.castleDead) || (this.haveWon))
            {
                // Loads by build index, so whichever scene sits at index 1 in the build settings
                // is loaded.
                SceneManager.LoadScene(1);
            }
        }
    }

    public void AddScore(int scoreAdded)
    {
        // Nothing caps or checks the value, so a negative argument lowers the score; 10 plus 5
        // shows "Score: 15".
        score = score + scoreAdded;
        scoreText.text = "Score: " + score;
    }

    public void Defeated()
    {
        this.castleDead = true;
        overDecoration.SetActive(true);
        overText.text = "Defeated";
        resetText.text = "Press R to reset";
        // Zeroing the speed stops the player, and nothing here restores it.
        player.GetComponent<PlayerMovement>().movementSpeed = 0;
    }

    public void Win()
    {
        // Win also hides the store, which Defeated leaves visible.
        this.store.SetActive(false);
        this.haveWon = true;
        winDecoration.SetActive(true);
        winText.text = "Victory";
        winResetText.text = "Press R to reset";
        player.GetComponent<PlayerMovement>().movementSpeed = 0;
    }

    public int Score
    { get { return score; } }
}
