/*
 * Aims the weapon at the mouse and fires one bullet per Fire1 press, no sooner than shooting_delay
 * after the last shot. The delay is re-read from GameController each frame, so shop upgrades take
 * effect at once.
 */
using UnityEngine;

public class WeaponParent : MonoBehaviour
{
    private float next_shoot; // for shooting delay
    [SerializeField] private Bullet bulletPrefab;
    [SerializeField] private Transform GUN;
    private float shooting_delay = 0.25f;
    void Awake()
    {
       // Starting at the current time lets the first click fire immediately.
       next_shoot = Time.time;
        
    }

    // Update is called once per frame
    void Update()
    {
        
        bool mouse_click = Input.GetButtonDown("Fire1");
        shooting_delay = GameController.instance.shooting_delay;
        if (PauseController.gamePause == false && GameController.gameOver == false && GameController.instance.InBrake == false) {


            Rotate();
            
            if (mouse_click && Time.time >= next_shoot)
            {
                shoot();
            }
        }
    }

    private void Rotate()
    {
        Vector2 lookPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float angle = Mathf.Atan2(lookPos.y, lookPos.x) * Mathf.Rad2Deg;
        if (angle > 90 || angle < -90)
        {
            // This uses the same mirroring as the enemy: transform.right still points at the
            // cursor, and the bullet inherits this rotation.
            transform.rotation = Quaternion.Euler(0f, 180f, 180f - angle);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
        
    }

    private void shoot()
    {
        next_shoot = Time.time + shooting_delay;
        AudioController.instance.Shoot_sound();
        Instantiate(bulletPrefab, GUN.position, transform.rotation);
    }

}
