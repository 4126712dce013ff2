/*
 * A coin pickup: when the Player-tagged object enters its trigger, it adds 0 to 2 coins
 * (Random.Range excludes 3), plays the coin sound and destroys itself.
 */
using UnityEngine;

public class Award_Money : MonoBehaviour
{
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameController.instance.modifyMoney(Random.Range(0, 3));
            AudioController.instance.Pick_up_coin();
            Destroy(this.gameObject);
        }

    }

}
