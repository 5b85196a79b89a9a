/*
 * Moves the player by setting rigidbody velocity from axis input, plays a run or idle clip, and
 * turns to face the mouse's point on the ground plane. Holding the left button fires bullets at
 * most once per bulletWait. TakeDamage shrinks the health bar and, on reaching zero, calls Death,
 * which changes the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{

    public Image healthbar;
   
    Vector3 moveVelocity;
    Vector3 moveInput;
    public float movementSpeed;
    public GameObject bulletSpawn;
    public float waitTime;
    public GameObject bullet;
    
    Rigidbody rig;
    Transform bulletSpawned;
    Camera mainCam;
    public Animation anim;
  
    float playerHealth = 100f;
    float maxHealth = 100f;
    float bulletWait = 0.15f;
    public static float points;
    public GameObject player;
    public float currentHealth;

    bool isDead;
    
    float timer;
    void Awake ()
    {
        
        currentHealth = playerHealth;
        // Because points is static, it outlives scene loads, so it is zeroed here each time a
        // player awakes.
        points = 0;
    }
    // Use this for initialization
    void Start() {
       
        rig = GetComponent<Rigidbody>();
        mainCam = FindObjectOfType<Camera>();

    }

    // Update is called once per frame
    void Update()
    {
        // for moving
        
        moveInput = new Vector3(Input.GetAxisRaw("Horizontal"), 0f , Input.GetAxisRaw("Vertical"));
        moveVelocity = moveInput * movementSpeed;

        if (moveInput.magnitude > 0)
        {
            anim.Play("assault_combat_run");
        }
        else
        {
            anim.Play("assault_combat_idle");
        }

        Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
        float rayLength;

        // When the mouse ray misses the plane, the facing stays unchanged for that frame.
        if (groundPlane.Raycast(cameraRay,out rayLength))
        {
            Vector3 pointToLook = cameraRay.GetPoint(rayLength);
            Debug.DrawLine(cameraRay.origin, pointToLook, Color.blue);

            // Keeping the player's own height makes LookAt turn only around the vertical axis.
            transform.LookAt(new Vector3(pointToLook.x, transform.position.y, pointToLook.z));
        }

        rig.velocity = moveVelocity;

        timer += Time.deltaTime;

        // The timer keeps counting while the button is up, so a new click fires at once; a
        // bulletWait of 0.15 allows about six shots a second.
        if(timer >= bulletWait)
        {
            if (Input.GetMouseButton(0))
            {
                timer = 0f;
                Shoot();
            }
        }
     
        
     

    }


    public void UpdateHealthBar() {
        // The width scales with the health fraction, so 75 of 100 gives an X scale of 0.75.
        healthbar.rectTransform.localScale = new Vector3(currentHealth / maxHealth, 1f, 1f);

}

    public void TakeDamage(int amount)
    {
        currentHealth -= amount;
      

        if (currentHealth <= 0f && !isDead)
            {
            Death();
            }

        UpdateHealthBar();

        

    }

    

    void Shoot()
    {
       
        bulletSpawned = Instantiate(bullet.transform, bulletSpawn.transform.position, Quaternion.identity);
        bulletSpawned.rotation = bulletSpawn.transform.rotation;
        
    }

    void Death()
    {
        isDead = true;
        Debug.Log("You are Dead");
        // Goes to the scene one build index before the active one.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
   

 }
