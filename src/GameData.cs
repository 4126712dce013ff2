/*
 * The saved state that gets serialized to JSON: scores, high score, money, health, damage, wave,
 * shot delay and player position. The constructor's values are what a new game starts with.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    public int scores;
    public int HighScores;
    public float money;
    public float maxHealth;
    public float currHealth;
    public float playerDamage;
    public int wave;
    public float attack_delay;
    public Vector2 PlayerPos;
    public GameData()
    {
        this.scores = 0;
        this.HighScores = 0;
        this.money = 0;
        this.maxHealth = 100;
        this.currHealth = 100;
        this.playerDamage = 5;
        this.attack_delay = 0.25f;
        this.wave = 1;
        PlayerPos = new Vector2(0, 0);
    }

}
