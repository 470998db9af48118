/*
 * Drives a wolf enemy. Until it spots the player it only turns to face them; once the player comes
 * within DistanceToSee it howls, then starts walking after the howl clip plus 0.25 seconds. While
 * walking it keeps its direction and turns around at colliders tagged Finish found 0.1 units to
 * either side. Weapon triggers subtract the player's WeaponDamage and pause walking and further
 * hits for 0.4 seconds. At zero life the wolf plays its death, drops its collider and is destroyed
 * after DestroyTime.
 */
using UnityEngine;
using System.Collections;

public class WolfBehavior : MonoBehaviour {

    public float MonsterLife = 1;
    float maxMonsterLife;
    public float MonsterDamage = 10;
    public AudioClip[] MonsterSounds;
    public float DestroyTime = 0.5f;
    public float DistanceToSee = 1;
    public bool CanTakeDamage = true;
    public float MoveSpeed = 1;
    public bool MoveLeft = true;

    float timeColor;

    public bool CanWalk;

    public bool SeeActive;

    public float MoveLeftMax;
    public float MoveRightMax;

    public bool MoveRight;

    public Animator AnimMonster;
    AnimatorStateInfo currentBaseState;

    GameObject Player;

    Vector3 StartPosition;

    public GameObject MagicFlare;


    static int WolfRun = Animator.StringToHash("Base Layer.WolfRun");
    static int WolfPain = Animator.StringToHash("Base Layer.WolfPain");

    /// <summary>
    /// Each enable holds the wolf still and records where it stands, the point OnDisable returns it
    /// to.
    /// </summary>
    void OnEnable () {
        CanWalk = false;
        StartPosition = transform.position;
    }

    /// <summary>
    /// Restores position, life, sight and the end of a hit's grace, so a re-enabled wolf starts
    /// fresh. OnEnable records the position again.
    /// </summary>
    void OnDisable ()
    {
        transform.position = StartPosition;
        AnimMonster.SetBool("Howl", false);
        MonsterLife = maxMonsterLife;
        SeeActive = false;
        CanTakeDamage = true;
        AnimMonster.SetBool("Pain", false);
    }

    void Start()
    {
        AnimMonster = GetComponentInChildren<Animator>();
        // maxMonsterLife keeps the inspector life so that OnDisable can restore it.
        maxMonsterLife = MonsterLife;
    }

    void Update () {

        if (!CanTakeDamage && MonsterLife > 0)
        {

            // timeColor is added to itself plus deltaTime, so it roughly doubles each frame. At
            // 0.016 s frames it goes 0.016, 0.048, 0.112, 0.24, 0.496, 1.008 and 2.032, giving
            // five red frames and one gray frame before it resets to 0.
            timeColor += timeColor + Time.deltaTime;

            if (timeColor < 1)
            {
                GetComponentInChildren<SpriteRenderer>().color = Color.red;

            }
            else if (timeColor > 1 && timeColor < 2)
            {
                GetComponentInChildren<SpriteRenderer>().color = Color.gray;

            }else if (timeColor > 2)
            {
                timeColor = 0;
            }

        }
        else
        {
            // Outside the hit grace, or once dead, the sprite stays gray.
            GetComponentInChildren<SpriteRenderer>().color = Color.gray;
        }

        Player = GameObject.FindGameObjectWithTag("Player");

        if (Player == null) {
            return;
        }

        var distancePlayer = Vector3.Distance(transform.position, Player.transform.position);

        // Before sighting, the wolf faces the player every frame: an x scale of 1 faces left and
        // -1 faces right.
        if (!SeeActive) {

            if (transform.position.x > Player.transform.position.x)
            {

                transform.localScale = new Vector3(1, 1, 1);
                MoveLeft = true;
                MoveRight = false;

            }
            else
            {

                transform.localScale = new Vector3(-1, 1, 1);
                MoveLeft = false;
                MoveRight = true;

            }

        }

        // Sighting needs the player in range, no howl playing, no walking yet and no earlier
        // sighting, so it happens once per enable.
        if (distancePlayer < DistanceToSee && !AnimMonster.GetBool("Howl") && !CanWalk && !SeeActive) {
            
            AnimMonster.SetBool("Howl", true);
            // MonsterSounds entry 2 is the howl and also sets the walk delay; the script reads
            // entries 1 to 4.
            GetComponent<AudioSource>().audio.PlayOneShot(MonsterSounds[2]);
            StartCoroutine("DelayStartWalk");
            SeeActive = true;

        }
        
        RaycastHit2D hitLeft = Physics2D.Raycast(transform.position, -Vector2.right, 0.1f);
        RaycastHit2D hitRight = Physics2D.Raycast(transform.position, Vector2.right, 0.1f);

        // A Finish collider on either side forces the direction away from it, overriding the
        // facing choice made above for this frame.
        if (hitLeft.collider != null)
        {

            if (hitLeft.collider.tag == "Finish")
            {

                MoveLeft = false;
                MoveRight = true;

            }

        }
        
        if (hitRight.collider != null)
        {

            if (hitRight.collider.tag == "Finish")
            {

                MoveLeft = true;
                MoveRight = false;

            }

        }

        if (CanWalk) {

            AnimMonster.SetBool("Walk", true);

            // The wolf walks only after DelayStartWalk or DelayDamage sets CanWalk; MoveLeft wins
            // if both flags are set.
            if (MoveLeft)
            {

                transform.localScale = new Vector3(1, 1, 1);
                transform.position += new Vector3(-MoveSpeed, 0, 0) * Time.deltaTime;

            }
            else if (MoveRight)
            {
                
                transform.localScale = new Vector3(-1, 1, 1);
                transform.position += new Vector3(MoveSpeed, 0, 0) * Time.deltaTime;

            }

        }
        
        currentBaseState = AnimMonster.GetCurrentAnimatorStateInfo(0);

        // The Die bool lets the death sound play only on the first dead frame.
        if (MonsterLife <= 0)
        {

            if (!AnimMonster.GetBool("Die")) {
                audio.PlayOneShot(MonsterSounds[3]);
            }

            AnimMonster.SetBool("Die", true);
            CanWalk = false;
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            StartCoroutine("DelayDestroy");

        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Hits are ignored during the 0.4 second grace that DelayDamage ends.
        if (!CanTakeDamage) { return; }

        if (coll.gameObject.tag == "Weapon")
        {


            Vector3 pontoMagic = transform.position;
            // The flare spawns where the line toward the hero meets a Weapon collider, or on the
            // wolf otherwise.
            RaycastHit2D hit = Physics2D.Linecast(new Vector3(transform.position.x, transform.position.y + 0.2f, 0), Player.transform.position);

            if (hit.collider.tag == "Weapon" ) {
                pontoMagic = hit.point;
            }


            Instantiate(MagicFlare, pontoMagic, Quaternion.identity);

            // Damage comes from the player's current WeaponDamage; Update handles the death sound,
            // so the pain sounds play only when the wolf survives.
            MonsterLife -= Player.GetComponent<CharacterController>().WeaponDamage;

            if (MonsterLife > 0)
            {
                audio.PlayOneShot(MonsterSounds[4]);
                audio.PlayOneShot(MonsterSounds[1]);
            }
            
            // A hit stops walking even during the howl, and DelayDamage sets CanWalk to true after
            // 0.4 seconds either way.
            CanWalk = false;
            AnimMonster.SetBool("Pain", true);

            CanTakeDamage = false;
            
            StartCoroutine("DelayDamage");
            
        }
    }
    
    IEnumerator DelayDamage() {

        yield return new WaitForSeconds(0.4f);
        CanTakeDamage = true;
        AnimMonster.SetBool("Pain", false);
        CanWalk = true;

    }

    IEnumerator DelayDestroy() {

        yield return new WaitForSeconds(DestroyTime);
        Destroy(gameObject);

    }
    
    /// <summary>
    /// Waits for the length of the howl clip, clears Howl, then after 0.25 seconds more lets the
    /// wolf walk.
    /// </summary>
    IEnumerator DelayStartWalk() {

        yield return new WaitForSeconds(MonsterSounds[2].length);
        AnimMonster.SetBool("Howl", false);

        yield return new WaitForSeconds(0.25f);
        CanWalk = true;
        
    }

}
