/*
 * Drives one enemy. It scales its health and contact damage by the current wave, and every frame
 * it turns and moves toward the Player-tagged object. Touching the player destroys it and deals
 * damage. A bullet hit subtracts the player's damage, and the per-frame health check kills it at
 * zero for 10 score and a possible pickup.
 */
using UnityEngine;
using UnityEngine.UI;
public class Enemy : MonoBehaviour
{
    public float speed = 15f;
    public float DamageToPlayer = 5;
    public float scale = 5f;
    public float maxHealth = 10;
    public float health = 10;
    public Award_Money moneyPrefab;
    public Award_Recover recoverPrefab;
    private GameObject player;
    [SerializeField] private Slider HealthBar;
    [SerializeField] private GameObject HealthPanel;
    // Start is called before the first frame update
    void Start()
    {
        // Both stats add a wave bonus to the inspector value. At wave 3 with defaults 10 and 5,
        // max health is floor(6.9) + 10 = 16 and damage is floor(11.4) + 5 = 16.
        maxHealth = Mathf.FloorToInt(GameController.instance.wave * 2.3f) + maxHealth; // wave profiling and scale
        DamageToPlayer = Mathf.FloorToInt(GameController.instance.wave * 3.8f) + DamageToPlayer;    // wave profiling
        HealthBar.maxValue = maxHealth;
        health = maxHealth;
        HealthBar.minValue = 0f;
        HealthPanel.SetActive(false);
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        HealthBar.value = health;
        Vector2 Lookposition = player.transform.position - this.transform.position;
        float angle = Mathf.Atan2(Lookposition.y, Lookposition.x) * Mathf.Rad2Deg;
        // When facing left, the Y flip mirrors the sprite while Z = 180 - angle keeps
        // transform.right pointing at the player. At 135 degrees, Z is 45 and the right vector
        // ends up at 135.
        if (angle > 90 || angle < -90)
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 180f - angle);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
        transform.position += transform.right * speed * Time.deltaTime;
        
        checkHealth();
    }
    
    private void Die()
    {
        GameController.instance.modifyScores(10);
        AudioController.instance.EnemyDie();
        SummonAward();
        Destroy(this.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Contact with the player costs the enemy its life, and the damage is applied as a
        // negative health change.
        if (col.gameObject.tag == "Player")
        {
            Destroy(this.gameObject);
            GameController.instance.modifyHealth(-1f* DamageToPlayer);
            AudioController.instance.PlayerGotHit();
            return;
        }

        if (col.gameObject.tag == "bullets")
        {
            GotHit();
        }
    }

    private void GotHit()
    {
        health -= GameController.instance.playerDamage;
        AudioController.instance.EnemyGotHit();
    }
    private void checkHealth()
    {
        if (health <= 0)
        {
            health = 0;
            Die();
        }
        // The health bar panel stays hidden until the enemy takes its first point of damage.
        if (health < maxHealth)
        {
            HealthPanel.SetActive(true);
        }

        if (health >= maxHealth)
        {
            health = maxHealth;
        }
    }

    private void SummonAward()
    {
        // The roll is 0-99: below 50 drops coins (50%), 50-69 drops a potion (20%), and 70-99
        // drops nothing (30%).
        int summonAward = Random.Range(0, 100);
        if (summonAward < 50)
        {
            Instantiate(moneyPrefab, transform.position, transform.rotation);
        }
        else if (summonAward < 50 + 20)
        {
            Instantiate(recoverPrefab, transform.position, transform.rotation);
        }
    }
    
    
}
