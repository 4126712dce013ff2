/*
 * Moves the player with the input axes, sprints while Left Shift is held, and faces the mouse by
 * flipping on Y. Input is read in Update only when the game is not paused, not over and not in a
 * break. The resulting velocity is applied in FixedUpdate through the Rigidbody2D, and the
 * position is saved and loaded through IDataPersistence.
 */
using UnityEngine;
public class Player : MonoBehaviour,IDataPersistence
{
    private Vector2 moveVelocity;
    [SerializeField] private float initSpeed;
    [SerializeField] private float currSpeed;
    [SerializeField] private float fastSpeed;
    private Rigidbody2D rb;
    private Animator anim;
    private GameController gameController;
    private void Awake()
    {
        // The speeds come from GameController.instance, so its Awake must have run before this
        // one.
        initSpeed = GameController.instance.initSpeed;
        currSpeed = GameController.instance.initSpeed;
        fastSpeed = GameController.instance.fastSpeed;
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    public void LoadData(GameData data)
    {
        this.transform.position = data.PlayerPos;
    }

    public void SaveData(ref GameData data)
    {
        data.PlayerPos = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Health is checked every frame, even while paused; this is what turns zero health into
        // gameOver.
        GameController.instance.checkHealth();
        if (PauseController.gamePause == false && GameController.gameOver == false && GameController.instance.InBrake == false)
        {
            SpeedUpCheck();
            MoveDirection();
            MoveInput();
        }
        
    }
    private void SpeedUpCheck()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            currSpeed = fastSpeed;
        }
        else
        {
            currSpeed = initSpeed;
        }

    }


    private void MoveInput()
    {
        Vector2 moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Raw keyboard axes are -1, 0 or 1 and the vector is not normalized, so (1, 1) at speed 28
        // moves about 39.6 units per second.
        moveVelocity = currSpeed * moveInput;
        if (moveInput.x == 0 && moveInput.y == 0)
        {
            anim.SetBool("isRunning", false);
        }
        else
        {
            anim.SetBool("isRunning", true);
        }


    }
    private void MoveDirection()
    {
        Vector2 lookPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float angle = Mathf.Atan2(lookPos.y, lookPos.x) * Mathf.Rad2Deg;
        if (angle > 90 || angle < -90)
        {
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
        else
        {
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

    }
    
    void FixedUpdate()
    {
        // The velocity set in Update is applied each physics step, scaled by the fixed step
        // length.
        rb.MovePosition(rb.position + moveVelocity * Time.fixedDeltaTime);
    }
}
