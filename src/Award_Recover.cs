/*
 * A potion pickup: on trigger contact with the Player tag, it heals 8 to 12 points (Random.Range
 * excludes 13), plays its sound and destroys itself.
 */
using UnityEngine;

public class Award_Recover : MonoBehaviour
{
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameController.instance.modifyHealth(Random.Range(8, 13));
            AudioController.instance.Pick_up_potion();
            Destroy(this.gameObject);
        }

    }
}
