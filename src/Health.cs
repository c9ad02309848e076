/*
 * Tracks hit points, mirrors the ratio to a Slider each frame, and at zero awards pointValue to
 * the GameController, reports defeat if the object is named "Castle", and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    [SerializeField] float maxHealth;
    [SerializeField] float currentHealth;
    [SerializeField] Slider healthBar;
    [SerializeField] int pointValue;

    GameObject mainController;

    public bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
        healthBar.value = 1;
        mainController = GameObject.Find("Game Controller");
    }

    // Update is called once per frame
    void Update()
    {
        healthBar.value = currentHealth / maxHealth;
    }

    public void DoDamage(float damage)
    {
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    public void Die()
    {
        currentHealth = 0;
        healthBar.value = 0;
        Debug.Log("Object has died");
        // Guards the score when Die runs more than once before destruction takes effect.
        if(!isDead)
            mainController.GetComponent<GameController>().AddScore(pointValue);
        isDead = true;
        if(name == "Castle")
            GameObject.Find("Game Controller").GetComponent<GameController>().Defeated();

        Destroy(gameObject);
    }
}
