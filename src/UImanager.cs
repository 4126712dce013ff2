/*
 * Refreshes the HUD each frame: health and score from GameController, and either the countdown to
 * the next wave or the current wave number from WaveController's static fields.
 */
using UnityEngine;
using TMPro;
public class UImanager : MonoBehaviour
{
    [SerializeField] private TMP_Text Health;
    [SerializeField] private TMP_Text Scores;  
    [SerializeField] private TMP_Text Money;
    [SerializeField] private TMP_Text NextWave;
    [SerializeField] private TMP_Text HighScores;
    // Update is called once per frame
    void Update()
    {
        Health.text = "Health : " + GameController.instance.health;
        Scores.text = "Scores : " + GameController.instance.scores;
        
        if (WaveController.InWave == false)
        {
            // The countdown is floored, so 4.9 seconds left shows as 4.
            NextWave.text = "Next Wave In : " + Mathf.FloorToInt(WaveController.NextWave);
        }
        else
        {
            NextWave.text = "Wave : " + GameController.instance.wave;
        }
        
    }
}
