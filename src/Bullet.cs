/*
 * Moves a bullet along its right vector at 65 units per second. It destroys itself on its first
 * collision with anything not tagged Player or money; the enemy applies damage in its own
 * collision handler.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float speed = 65f;
    
    private bool ignored(string otherTag)
    {
        return otherTag == "Player" | otherTag == "money";
    }

    void Update()
    {
        transform.position += transform.right * speed * Time.deltaTime;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!ignored(collision.gameObject.tag))
        {
            Destroy(gameObject);
        }
    }
}
