/*
 * Drives the player character each frame. Keyboard keys become movement, jump and attack, two foot
 * linecasts track ground contact, and short sequences of those actions become four spells that
 * spend mana. Each action method sets a combo flag before its own guards. spells(), run at the top
 * of the next Update, then advances or clears the combo state from those flags. Collision and
 * trigger handlers collect pickups and send all harm through GiveDamage, which drains fortified
 * life before normal life and calls CharDead at zero. Timed effects end in coroutines, and weapon
 * level, mana bar and collection arrays live on the GameGUI of the object named GameOption.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Needs an Animator in a child, a Rigidbody2D, a BoxCollider2D with a shared physics material, an
/// AudioSource, a scene object named GameOption carrying GameGUI, and a main camera whose children
/// hold the named pop-ups; CancelControl is the single lock that movement, attack and jump all
/// respect.
/// </summary>
public class CharacterController : MonoBehaviour
{
    /// <summary>
    /// Clips are picked by index: 0 footsteps, 1 jump, 2 coin, 3 taking damage, 4 death, 5 haste, 6
    /// attack, 7 item, 8 shield, 9 heal, 10 upgrades, 11 heart and mana pickups, 12 coin bag, 13
    /// holy, so the array needs at least fourteen entries.
    /// </summary>
    public AudioClip[] PlayersAudios;

    /// <summary>
    /// Maximum normal life; each PHeart pickup raises it by one, and Start copies it into
    /// CurrentLife.
    /// </summary>
    public float PlayerLife = 9;
    public float CurrentLife;
    /// <summary>
    /// Maximum of a second life pool; damage drains CurrentFortifiedLife first, while hearts and
    /// healing only refill it once CurrentLife is full.
    /// </summary>
    public float FortifiedLife;
    public float CurrentFortifiedLife;
    /// <summary>
    /// Maximum mana, raised by 20 per ManaAdd pickup; casts cost 30 heal, 20 haste, 40 shield and
    /// 60 holy.
    /// </summary>
    public float PlayerMana = 30;
    public float CurrentMana;
    /// <summary>
    /// Units per second for the direct transform moves; haste multiplies it by 1.5 while active.
    /// </summary>
    public float MoveSpeed = 3;
    public GameObject SJumpEffect;
    /// <summary>
    /// False during the hurt window after a hit, until DelayDamage resets it 0.5 s later; every
    /// damage path checks it, and Update blinks the sprite meanwhile.
    /// </summary>
    public bool CanTakeDamage = true;
    public GameObject KidForm;
    /// <summary>
    /// Recomputed each Update from the foot linecasts, and also cleared by OnCollisionExit2D when
    /// leaving a Ground-tagged collider.
    /// </summary>
    public bool isground = true;
    /// <summary>
    /// Full ray length; the side rays use half of it, 0.1 by default.
    /// </summary>
    public float RayDistance = 0.2f;
    public float JumpHigh = 2f;
    public float DamageDistance = 100;
    public bool Alive = true;
    public Animator animatorPlayer;
    public bool CanAttack = true;
    /// <summary>
    /// Multiplied each frame by GameGUI.WeaponLevel into WeaponDamage, e.g. level 2 gives 1998, or
    /// 3996 with ArmorPower.
    /// </summary>
    private int DamageBase = 999;
    public int Damagetake = 1;
    private AnimatorStateInfo currentBaseState;
    /// <summary>
    /// Precomputed hashes of Base Layer states, compared against currentBaseState.nameHash.
    /// </summary>
    private static int AirAttack = Animator.StringToHash("Base Layer.AirAttack");
    private static int EndAnimation = Animator.StringToHash("Base Layer.End");
    private static int AttackNormal = Animator.StringToHash("Base Layer.Attack");
    private static int AnimJump = Animator.StringToHash("Base Layer.Jump");
    private static int AnimFall = Animator.StringToHash("Base Layer.Fall");
    private static int AnimDead = Animator.StringToHash("Base Layer.Die");
    private AnimatorStateInfo NextBaseState;
    private float timeColor;
    public float timeColorHoly = 0;
    /// <summary>
    /// When true, MoveLeft, MoveRight, Attack and Jump return early; pickups and knockback set it,
    /// and coroutines clear it after fixed delays.
    /// </summary>
    public bool CancelControl;
    public bool KnowHealSpell = false;
    public bool KnowHasteSpell = false;
    public bool KnowShieldSpell = false;
    public bool KnowHolySpell = false;
    public bool DoubleJump = false;
    public bool WeaponBrokenRock = false;
    public bool AmuletOfMage = false;
    /// <summary>
    /// Seconds accumulated toward the next one point of amulet mana regeneration.
    /// </summary>
    public float TimeAmuletOfMage = 0;
    public bool KeyStone = false;
    /// <summary>
    /// Recomputed every frame; the haste, shield and holy coroutines also wait this many seconds.
    /// </summary>
    public int WeaponDamage;
    public bool AllSee = false;
    public bool ArmorPower = false;
    public bool ActiveHoly = false;
    public bool BloodStone = false;
    public bool SeeInDarkness = false;
    /// <summary>
    /// Air jump allowance, armed while standing on ground with DoubleJump and spent by one airborne
    /// Jump.
    /// </summary>
    private bool SecondJump = false;
    /// <summary>
    /// Seconds spent off the ground; the Fall animation bool turns on after 0.3.
    /// </summary>
    private float timeFall = 0f;
    public bool KilledShadowBoss = false;
    public bool KilledHarpiaBoss = false;
    public bool KilledCrawlerBoss = false;
    public GameObject ShieldSpell;
    public GameObject HealSpell;
    public GameObject HolySpell;
    /// <summary>
    /// Raw combo inputs: Left and Right come from the move methods, Up and Up2 from the first and
    /// second Jump, Down and Down2 from the first and second Attack; spells() clears them 0.3 s
    /// after the last combo step.
    /// </summary>
    public bool Left = false;
    public bool Right = false;
    public bool Up = false;
    public bool Up2 = false;
    public bool Down = false;
    public bool Down2 = false;
    /// <summary>
    /// Completed combo steps; a step matches only when the flags of earlier steps are set and those
    /// of later steps are still clear.
    /// </summary>
    public bool PressedLeft = false;
    public bool PressedRight = false;
    public bool PressedUp = false;
    public bool PressedUp2 = false;
    public bool PressedDown = false;
    public bool PressedDown2 = false;
    /// <summary>
    /// Seconds since the last combo step; steps reset it to zero.
    /// </summary>
    public float TimeCancelSpells = 0;
    /// <summary>
    /// True while haste runs; Update then spawns an afterimage every trailTime seconds.
    /// </summary>
    public bool isTrailing = false;
    public float timeCounter = 0;
    public float trailTime = 1f;
    private AnimationClip AttackSpeedAnimation;

    /// <summary>
    /// Side rays refreshed in Update; a hit blocks direct movement toward that side unless the
    /// collider is named EndWalkMonster, Mesh or FaseTranfer.
    /// </summary>
    public RaycastHit2D hitLeft;
    public RaycastHit2D hitRight;

    /// <summary>
    /// End points of the two ground linecasts drawn from the character position.
    /// </summary>
    public Transform FootCollider1;
    public Transform FootCollider2;

    private void Start()
    {
        // The Animator is looked up in children once here, and everything else reads
        // animatorPlayer.
        animatorPlayer = this.GetComponentInChildren<Animator>();
        // Current pools start full, copied from their maxima.
        CurrentLife = PlayerLife;
        rigidbody2D.angularVelocity = 0;
        CurrentMana = PlayerMana;
        CurrentFortifiedLife = FortifiedLife;
    }

    // Update is called once per frame
    private void Update()
    {
        // spells() runs before this frame's input is read, so it works on combo flags set in
        // earlier frames.
        spells();
        // Regeneration needs a visible mana bar, the amulet and mana below maximum; after one
        // second 28 becomes 29, and the timer only advances while all three hold.
        if (GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.activeSelf == true && (AmuletOfMage == true && (CurrentMana < PlayerMana)))
        {
            TimeAmuletOfMage += Time.deltaTime;
            if (TimeAmuletOfMage >= 1)
            {
                CurrentMana = CurrentMana + 1;
                TimeAmuletOfMage = 0;
            }
        }
        WeaponDamage = DamageBase * GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponLevel;
        if (ArmorPower)
        {
            WeaponDamage = WeaponDamage * 2;
        }
        // Both rays start at the position as it stands at the start of this Update, before any of
        // this frame's movement.
        hitLeft = Physics2D.Raycast(transform.position, -Vector2.right, RayDistance / 2);
        hitRight = Physics2D.Raycast(transform.position, Vector2.right, RayDistance / 2);

        if (isground)
        {
            // sharedMaterial edits the material asset itself, so every collider using that
            // material gets friction 4 on ground and 1 in the air.
            GetComponent<BoxCollider2D>().sharedMaterial.friction = 4;
        }
        else
        {
            GetComponent<BoxCollider2D>().sharedMaterial.friction = 1;
        }

        // Uses the grounded value from the previous frame, since the linecast update comes further
        // down this method.
        if (isground == false)
        {
            timeFall += Time.deltaTime;
        }
        else
        {
            timeFall = 0f;
        }
        // Walking off a ledge turns Fall on once 0.3 s have passed in the air; hops shorter than
        // that never play it.
        if (timeFall >= 0.3f)
        {
            animatorPlayer.SetBool("Fall", true);
        }
        else
        {
            animatorPlayer.SetBool("Fall", false);
        }


        currentBaseState = animatorPlayer.GetCurrentAnimatorStateInfo(0);
        animatorPlayer.SetBool("Ground", isground);
        // Alive mirrors the Dead animator bool that CharDead sets.
        Alive = !animatorPlayer.GetBool("Dead");

         // 1 << layer builds a mask holding only the Ground layer; a hit by either foot counts as
         // grounded.
         if (Physics2D.Linecast(transform.position, FootCollider1.position, 1 << LayerMask.NameToLayer("Ground")) || Physics2D.Linecast(transform.position, FootCollider2.position, 1 << LayerMask.NameToLayer("Ground")))
        {
            // The air jump is re-armed only if the character was already grounded last frame and
            // the animator is not in Jump or Fall.
            if (isground && DoubleJump && (currentBaseState.nameHash != AnimJump && currentBaseState.nameHash != AnimFall))
            {
                SecondJump = true;
            }
            isground = true;
        }
        else
        {
            isground = false;
        }
        //Dar efeito de piscar ao personagem que deu dano
        if (CanTakeDamage == false && CurrentLife > 0)
        {
            // The timer adds its own value plus deltaTime, so it roughly doubles each frame: with
            // 0.016 s frames it runs 0.016, 0.048, 0.112, 0.24 (red), 0.496 (white), 1.008, then
            // resets to 0.
            timeColor += timeColor + Time.deltaTime;
            // A value of exactly 0.3, or one between 0.6 and 1, matches no branch and leaves the
            // colour as it was.
            if (timeColor < 0.3f)
            {
                KidForm.GetComponent<SpriteRenderer>().color = Color.red;
            }
            else if (timeColor > 0.3f && timeColor < 0.6f)
            {
                KidForm.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else if (timeColor > 1f)
            {
                timeColor = 0f;
            }
        }
        else if (currentBaseState.nameHash != AnimDead)
        {
            KidForm.GetComponent<SpriteRenderer>().color = Color.white;
        }
        // color spells
        if (HealSpell.activeSelf == true)
        {
            timeColor += timeColor + Time.deltaTime;
            if (timeColor < 0.3f)
            {
                KidForm.GetComponent<SpriteRenderer>().color = Color.green;
            }
            else if (timeColor > 0.3f && timeColor < 0.6f)
            {
                KidForm.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else if (timeColor > 1f)
            {
                timeColor = 0f;
            }
        }
        // Holy has its own timer, and its white band is only 0.3 to 0.35.
        if (ActiveHoly == true)
        {
            timeColorHoly += timeColorHoly + Time.deltaTime;
            if (timeColorHoly < 0.3f)
            {
                KidForm.GetComponent<SpriteRenderer>().color = Color.yellow;
            }
            else if (timeColorHoly > 0.3f && timeColorHoly < 0.35f)
            {
                KidForm.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else if (timeColorHoly > 1f)
            {
                timeColorHoly = 0f;
            }
        }


        //Permitir dar dano por um tempo curto
        if (currentBaseState.nameHash == AttackNormal)
        {
            // While the Attack state plays, the Attack bool is cleared and a new DelayWeapon
            // coroutine starts every frame; each one enables the weapon hitbox 0.05 s later.
            animatorPlayer.SetBool("Attack", false);
            StartCoroutine("DelayWeapon");
        }
        else
        {
            // Any other state turns the weapon hitbox off at once.
            KidForm.GetComponent<BoxCollider2D>().enabled = false;
        }

       

        //Controles
        if (Input.GetKey(KeyCode.A))
        {
            MoveLeft();
        }
        if (Input.GetKey(KeyCode.D))
        {
            MoveRight();
        }
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            Attack();
        }
        // Walk stops when no key is held or horizontal velocity is exactly zero; the move methods
        // set it to plus or minus 0.1, which keeps Walk on while moving.
        if (Input.anyKey == false || rigidbody2D.velocity.x == 0)
        {
            animatorPlayer.SetBool("Walk", false);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Jump();
        }

      


        if (isTrailing == true)
        {
            timeCounter += Time.deltaTime;
            if (timeCounter >= trailTime)
            {
                // Blue is applied before Instantiate, and the clone is then recoloured to
                // translucent white with alpha 140 of 255.
                KidForm.GetComponent<SpriteRenderer>().color = Color.blue;
                timeCounter = 0;
                // Spawned 0.11 below the character with its animator off, so it keeps the current
                // sprite frozen, and it copies the facing through localScale.
                GameObject trail = Instantiate(KidForm, new Vector3(transform.position.x, transform.position.y - 0.11f, transform.position.z), Quaternion.identity) as GameObject;
                trail.GetComponent<Animator>().enabled = false;
                trail.GetComponent<SpriteRenderer>().sprite = KidForm.GetComponent<SpriteRenderer>().sprite;
                trail.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 140);
                // The clone gets a DestroyHimself set to timeToDestroy 0.5 with fader on.
                trail.AddComponent<DestroyHimself>();
                trail.GetComponent<DestroyHimself>().timeToDestroy = 0.5f;
                trail.GetComponent<DestroyHimself>().fader = true;
                trail.transform.localScale = transform.localScale;
            }
        }


    }


    //Mover o personagem de acordo com o botão pressionado
    public void MoveLeft()
    {
        // Left is set before any guard, so the combo registers even while paused, dead or locked.
        Left = true;
        if (Time.timeScale == 0)
            return;
        // On the ground the Attack state stops movement, but in the air steering continues.
        if ((animatorPlayer.GetBool("Dead")) || (CancelControl) || ((currentBaseState.nameHash == AttackNormal) && isground))
            return;

        if (isground)
            animatorPlayer.SetBool("Walk", true);

        // Negative x scale mirrors the sprite; the side rays are unaffected since they use world
        // directions.
        transform.localScale = new Vector3(-1f, 1f, 1f);

        // The small velocity only marks motion for the Walk check; the real displacement is the
        // transform move below, e.g. MoveSpeed 3 over a 0.02 s frame gives 0.06 units.
        rigidbody2D.velocity = new Vector2(-0.1f, rigidbody2D.velocity.y);


        if (hitLeft.collider != null)
        {
            if ((hitLeft.collider.name == "EndWalkMonster") || (hitLeft.collider.name == "Mesh") || (hitLeft.collider.name == "FaseTranfer"))
            {
                transform.position += new Vector3(-MoveSpeed, 0, 0) * Time.deltaTime;
            }

        }
        else
        {
            transform.position += new Vector3(-MoveSpeed, 0, 0) * Time.deltaTime;
        }

        // Clip 0 is assigned on every call but only started on ground when nothing is playing, so
        // footsteps repeat without restarting mid-clip.
        gameObject.GetComponent<AudioSource>().clip = PlayersAudios[0];
        if (isground && !audio.isPlaying)
            audio.Play();

    }
    public void MoveRight()
    {
        // Mirrors MoveLeft with positive direction and hitRight: flag first, then guards, Walk,
        // velocity, facing, displacement and footstep.
        Right = true;
        if (Time.timeScale == 0)
            return;
        if ((animatorPlayer.GetBool("Dead")) || (CancelControl) || ((currentBaseState.nameHash == AttackNormal) && isground))
            return;

        if (isground)
            animatorPlayer.SetBool("Walk", true);

        rigidbody2D.velocity = new Vector2(0.1f, rigidbody2D.velocity.y);
        transform.localScale = new Vector3(1f, 1f, 1f);
        if (hitRight.collider != null)
        {
            if ((hitRight.collider.name == "EndWalkMonster") || (hitRight.collider.name == "Mesh") || (hitRight.collider.name == "FaseTranfer"))
            {
                transform.position += new Vector3(MoveSpeed, 0, 0) * Time.deltaTime;
            }
        }
        else
        {
            transform.position += new Vector3(MoveSpeed, 0, 0) * Time.deltaTime;
        }
        gameObject.GetComponent<AudioSource>().clip = PlayersAudios[0];
        if (isground && !audio.isPlaying)
            audio.Play();
    }
    public void Attack()
    {
        // A second Attack inside the combo window sets Down2; both flags are set before the guards
        // below.
        if (Down)
        {
            Down2 = true;
        }
        Down = true;
        if (Time.timeScale == 0)
            return;
        if (CanAttack == false)
            return;
        // No new attack can start while the Attack state runs, whether on ground or in the air.
        if ((animatorPlayer.GetBool("Dead")) || (CancelControl) || (currentBaseState.nameHash == AttackNormal))
            return;



        // previnir animacao de parar
        animatorPlayer.SetBool("Attack", true);
        if (currentBaseState.nameHash != AttackNormal)
        {
            audio.PlayOneShot(PlayersAudios[6]);
        }


    }
    public void Jump()
    {
        // A second Jump inside the combo window sets Up2, before any guard.
        if (Up)
        {
            Up2 = true;
        }
        Up = true;

        if (Time.timeScale == 0)
            return;
        if ((animatorPlayer.GetBool("Dead")) || (CancelControl))
            return;


        // In the air a jump is allowed only while SecondJump is still armed.
        if (!isground && !SecondJump)
            return;
        // Jumping is refused during either attack state.
        if (currentBaseState.nameHash == AirAttack || currentBaseState.nameHash == AttackNormal)
            return;
        animatorPlayer.SetBool("Jump", true);
        // An airborne jump spends the allowance and spawns SJumpEffect at the current position.
        if (!isground)
        {
            SecondJump = false;
            Instantiate(SJumpEffect, transform.position, Quaternion.identity);
        }
        // Zeroing velocity first means ground and air jumps both start from rest, so falling speed
        // does not cancel the air jump's force.
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(new Vector2(0, 1) * JumpHigh);
        audio.PlayOneShot(PlayersAudios[1]);
    }
    //Se chocar
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Any solid collision clears the Jump bool, which includes landing.
        animatorPlayer.SetBool("Jump", false);

        // Pickups are handled both here and in OnTriggerEnter2D, so they work whether their
        // collider is solid or a trigger.
        if (coll.gameObject.tag == "LifeHeart")
        {
            audio.PlayOneShot(PlayersAudios[11]);
            Destroy(coll.gameObject);
            // Life is refilled before fortified life: at 9 of 9 life and 0 of 1 fortified, a heart
            // gives 1 of 1 fortified; with both full it restores nothing.
            if (CurrentLife < PlayerLife)
            {
                CurrentLife++;
            }
            else if (CurrentFortifiedLife < FortifiedLife)
            {
                CurrentFortifiedLife++;
            }
        }
        if (coll.gameObject.tag == "ManaPotion")
        {
            audio.PlayOneShot(PlayersAudios[11]);
            Destroy(coll.gameObject);
            // Clamped to the maximum, so 25 of 30 plus 10 ends at 30.
            CurrentMana += 10;
            if (CurrentMana > PlayerMana)
            {
                CurrentMana = PlayerMana;
            }
        }
        if (coll.gameObject.tag == "Item")
        {
            GetItem(coll.gameObject);
            Destroy(coll.gameObject);
        }
        if (coll.gameObject.tag == "PHeart")
        {
            // Control stays locked until StopCatchItem, 2 s later, unlocks it and hides the
            // pop-up.
            CancelControl = true;
            audio.PlayOneShot(PlayersAudios[10]);
            PlayerLife++;
            CurrentLife++;
            Destroy(coll.gameObject);
            foreach (Transform child in Camera.main.transform)
            {
                if (child.gameObject.name == "heartInscreted")
                {
                    child.gameObject.SetActive(true);
                }
            }
            StartCoroutine("StopCatchItem");

            // Destroy takes effect at the end of the frame, so the name can still be read; the
            // name is parsed as an integer index into Heartscollect, and a non-numeric name makes
            // Int32.Parse throw.
            GameObject.Find("GameOption").GetComponent<GameGUI>().Heartscollect[Int32.Parse(coll.gameObject.name)] = 1;
        }
        if (coll.gameObject.tag == "PHeartGold")
        {
            CancelControl = true;
            audio.PlayOneShot(PlayersAudios[10]);
            FortifiedLife++;
            CurrentFortifiedLife++;
            Destroy(coll.gameObject);
            foreach (Transform child in Camera.main.transform)
            {
                if (child.gameObject.name == "heartfortified")
                {
                    child.gameObject.SetActive(true);
                }
            }
            StartCoroutine("StopCatchItem");

            // Gold hearts mark the same Heartscollect array as normal hearts.
            GameObject.Find("GameOption").GetComponent<GameGUI>().Heartscollect[Int32.Parse(coll.gameObject.name)] = 1;
        }
        if (coll.gameObject.tag == "ManaAdd")
        {
            CancelControl = true;
            Destroy(coll.gameObject);
            audio.PlayOneShot(PlayersAudios[10]);
            PlayerMana += 20;
            CurrentMana = PlayerMana;
            foreach (Transform child in Camera.main.transform)
            {
                if (child.gameObject.name == "manaInscreted")
                {
                    child.gameObject.SetActive(true);
                }
            }
            StartCoroutine("StopCatchItem");

            // ManaAdd names are offset by 10, so an object named 12 marks slot 2.
            GameObject.Find("GameOption").GetComponent<GameGUI>().ManaADDCollect[Int32.Parse(coll.gameObject.name) - 10] = 1;
        }
        if (coll.gameObject.tag == "Coin")
        {
            // add coin
            Destroy(coll.gameObject);
            audio.PlayOneShot(PlayersAudios[2]);
            GameObject.Find("GameOption").GetComponent<GameGUI>().TotalCoin++;
        }
        if (coll.gameObject.tag == "CoinBag")
        {
            // add coin
            Destroy(coll.gameObject);
            audio.PlayOneShot(PlayersAudios[12]);
            GameObject.Find("GameOption").GetComponent<GameGUI>().TotalCoin += 25;
        }
        // Solid strong enemies deal 2, except during the hurt window or while the Attack state
        // plays.
        if (coll.gameObject.tag == "EnemyStrong")
        {
            if (CanTakeDamage == false)
                return;
            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(2);
        }
        // A dead zone kills at once, whatever CanTakeDamage or the remaining life.
        if (coll.gameObject.tag == "DeadZone")
        {
            CharDead();
        }
        
    }
    //Receber dano de inimigos
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Each return leaves the whole handler, so the later tag checks are skipped for that call;
        // the Attack state gives contact immunity here.
        if (coll.gameObject.tag == "Enemy")
        {
            if (CanTakeDamage == false)
                return;
            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(1);
        }
        if (coll.gameObject.tag == "EnemyStrong")
        {
            if (CanTakeDamage == false)
                return;

            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(2);
        }
        if (coll.gameObject.tag == "BossEnemy")
        {
            if (CanTakeDamage == false)
                return;

            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(2);
        }
        if (coll.gameObject.tag == "Spike")
        {

            if (CanTakeDamage == false)
                return;

            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(1);
        }
        if (coll.gameObject.tag == "Boss")
        {
        }
        if (coll.gameObject.tag == "LifeHeart")
        {
            audio.PlayOneShot(PlayersAudios[11]);
            Destroy(coll.gameObject);
            if (CurrentLife < PlayerLife)
            {
                CurrentLife++;
            }
            else if (CurrentFortifiedLife < FortifiedLife)
            {
                CurrentFortifiedLife++;
            }
        }
        if (coll.gameObject.tag == "Item")
        {
            GetItem(coll.gameObject);
            Destroy(coll.gameObject);
        }
        // Boss weapons ignore the Attack state, unlike the other damage tags.
        if (coll.gameObject.tag == "BossWeapon")
        {

            if (CanTakeDamage == false)
                return;
            GiveDamage(2); // Dano do Boss
            // Knockback pushes away from the weapon: a player left of or level with it goes left.
            // Both sides add the same upward push and lock control for 0.5 s through
            // DelayControlDamage.
            if (this.transform.position.x <= coll.transform.position.x)
            {
                rigidbody2D.AddForce(-Vector2.right * 50);
                rigidbody2D.AddForce(Vector2.up * 200);
                CancelControl = true;
                StartCoroutine("DelayControlDamage");
            }
            else
            {
                rigidbody2D.AddForce(Vector2.right * 50);
                rigidbody2D.AddForce(Vector2.up * 200);
                CancelControl = true;
                StartCoroutine("DelayControlDamage");
            }
        }
        if (coll.gameObject.tag == "Coin")
        {
            // add coin
            Destroy(coll.gameObject);
            audio.PlayOneShot(PlayersAudios[2]);
            GameObject.Find("GameOption").GetComponent<GameGUI>().TotalCoin++;
        }
        // Raising WeaponLevel also raises WeaponDamage, the heal amount and the durations that
        // wait on WeaponDamage.
        if (coll.gameObject.tag == "WeaponUpdate")
        {
            CancelControl = true;
            audio.PlayOneShot(PlayersAudios[10]);
            Destroy(coll.gameObject);
            foreach (Transform child in Camera.main.transform)
            {
                if (child.gameObject.name == "weaponInscreted")
                {
                    child.gameObject.SetActive(true);
                }
            }
            GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponLevel++;
            StartCoroutine("StopCatchItem");
            // Weapon upgrade names are offset by 20 into WeaponUPCollect.
            GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponUPCollect[Int32.Parse(coll.gameObject.name) - 20] = 1;
        }
    }
    //Dano de inimigos com trigger
    private void OnTriggerStay2D(Collider2D coll)
    {
        // Runs on each physics step while overlapping, so staying in contact deals damage again
        // each time the 0.5 s window ends.
        if (coll.gameObject.tag == "Enemy")
        {
            if (CanTakeDamage == false)
                return;
            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(1);
        }
        if (coll.gameObject.tag == "EnemyStrong")
        {
            if (CanTakeDamage == false)
                return;
            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(2);

        }
        if (coll.gameObject.tag == "BossEnemy")
        {
            if (CanTakeDamage == false)
                return;
            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(2);
        }
        if (coll.gameObject.tag == "Spike")
        {
            if (CanTakeDamage == false)
                return;
            if (currentBaseState.nameHash == AttackNormal)
                return;
            GiveDamage(1);
        }
    }
    //Retirar o personagem do hcao
    private void OnCollisionExit2D(Collision2D coll)
    {
        // Tests the tag of the collider being left; the foot linecasts in Update can set grounded
        // again on the next frame.
        if (coll.collider.tag == "Ground")
        {
            isground = false;
        }
    }
    //Adquirir itens
    public void GetItem(GameObject item)
    {
        // Item names carry the (Clone) suffix that Instantiate adds; each matched name picks its
        // description sprite from ItensDesc by a fixed index 0 to 9.
        audio.PlayOneShot(PlayersAudios[7]);
        string itemName = item.gameObject.name;
        Sprite Itemgetsprite = null;
        // KeyStone neither locks control nor shows the pop-up.
        if (itemName == "KeyStone(Clone)")
        {
            KeyStone = true;
            // nao pausar o jogo
        }
        else
        {
            StartCoroutine("DelayDesativeText");
            // Every item except KeyStone locks control until DelayDesativeText runs 5 seconds
            // later.
            CancelControl = true;
            if (itemName == "BootsJump(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[0];
                DoubleJump = true;
            }
            else if (itemName == "RingRock(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[1];
                WeaponBrokenRock = true;
            }
            else if (itemName == "StaffOfMana(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[2];
                GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.SetActive(true);
            }
            else if (itemName == "HealSpell(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[3];
                KnowHealSpell = true;
            }
            else if (itemName == "HasteSpell(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[4];
                KnowHasteSpell = true;
            }
            else if (itemName == "ArmorOfPower(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[5];
                ArmorPower = true;
            }
            else if (itemName == "HelmetOfTrue(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[6];
                AllSee = true;
            }
            else if (itemName == "AmuletOfMage(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[7];
                AmuletOfMage = true;
            }
            else if (itemName == "HolySpell(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[8];
                KnowHolySpell = true;
            }
            else if (itemName == "ShieldSpell(Clone)")
            {
                Itemgetsprite = GameObject.Find("GameOption").GetComponent<GameGUI>().ItensDesc[9];
                KnowShieldSpell = true;
            }
            // The pop-up is found by name among the main camera's children, given the item sprite
            // and shown.
            foreach (Transform child in Camera.main.transform)
            {
                if (child.gameObject.name == "GetItensText")
                {
                    child.GetComponent<SpriteRenderer>().sprite = Itemgetsprite;
                    child.gameObject.SetActive(true);
                }
            }
        }
    }
    //Delay para ataque de personagens
    private IEnumerator DelayDamage()
    {
        yield return new WaitForSeconds(0.5f);
        // Ends the hurt window that GiveDamage opened 0.5 s earlier.
        CanTakeDamage = true;
        yield break;
    }
    IEnumerator DelayRespawn()
    {
        // After 1.5 s the GameGUI is told the player is gone and this object is destroyed.
        yield return new WaitForSeconds(1.5f);
        GameObject.Find("GameOption").GetComponent<GameGUI>().FoundPlayer = false;
        Destroy(this.gameObject);

    }
    //Delay para controle
    IEnumerator DelayControl()
    {
        yield return new WaitForSeconds(1.5f);
        CancelControl = false;
    }
    IEnumerator DelayControlDamage()
    {
        // Unlocks control 0.5 s after a boss weapon knockback.
        yield return new WaitForSeconds(0.5f);
        CancelControl = false;
    }
    //Morte
    private void CharDead()
    {
        // The death sound plays only if Die is not already playing, so repeated calls while dying
        // stay silent.
        if (currentBaseState.nameHash != AnimDead)
        {
            audio.PlayOneShot(PlayersAudios[4]);
        }
        // The Dead bool blocks every action method through their guards and drives Alive in
        // Update.
        animatorPlayer.SetBool("Dead", true);
        StartCoroutine("DelayRespawn");
    }
    //Dano
    public void GiveDamage(int DamageTaken)
    {
        // No effect once life has reached zero, which keeps CharDead from running again through
        // damage.
        if (CurrentLife <= 0)
            return;
        // An active shield caps any hit at 1.
        if (ShieldSpell.activeSelf)
            DamageTaken = 1;

        if (CanTakeDamage == false)
            return;
        else
        {
            // The hurt window opens even when fortified life absorbs the whole hit.
            CanTakeDamage = false;
            audio.PlayOneShot(PlayersAudios[3]);
            // Fortified points are spent one per damage point: a hit of 2 with 1 fortified and 9
            // life ends at 0 fortified and 8 life.
            while (CurrentFortifiedLife > 0 && DamageTaken > 0)
            {
                CurrentFortifiedLife--;
                DamageTaken--;
            }
            StartCoroutine("DelayDamage");
            if (DamageTaken <= 0)
                return;
            CurrentLife = CurrentLife - DamageTaken;
            if (CurrentLife <= 0)
            {
                CharDead();
            }
        }



    }

    IEnumerator DelayWeapon()
    {
        yield return new WaitForSeconds(0.05f);
        // Enables the weapon hitbox 0.05 s into the attack; Update disables it once the Attack
        // state ends.
        KidForm.GetComponent<BoxCollider2D>().enabled = true;
    }
    IEnumerator DelayDesativeText()
    {
        // Five seconds after an item pickup, control is unlocked and the item pop-up hidden.
        yield return new WaitForSeconds(5f);
        CancelControl = false;
        foreach (Transform child in Camera.main.transform)
        {
            if (child.gameObject.name == "GetItensText")
            {
                child.gameObject.SetActive(false);
            }
        }
    }
    IEnumerator StopCatchItem()
    {
        // Shared by the four upgrade pop-ups; after 2 s it unlocks control and hides whichever of
        // them is showing.
        yield return new WaitForSeconds(2f);
        CancelControl = false;

        foreach (Transform child in Camera.main.transform)
        {
            if (child.gameObject.name == "weaponInscreted" || child.gameObject.name == "heartInscreted" || child.gameObject.name == "manaInscreted" || child.gameObject.name == "heartfortified")
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Matches four input sequences: heal is Left, Right, Attack, Jump; haste Right, Attack, Jump,
    /// Attack, Jump; shield Right, Attack, Left, Attack, Jump; holy Attack, Jump, Left, Right,
    /// Attack, Jump. Each block advances at most one step per call, and each step must come within
    /// 0.3 s of the last.
    /// </summary>
    void spells()
    {
        TimeCancelSpells += Time.deltaTime;
        // Cast Healing
        if (Left == true && Right == false && Down == false && Up == false && PressedLeft == false && PressedRight == false && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false && Up2 == false && Down2 == false)
        {
            TimeCancelSpells = 0;
            PressedLeft = true;
            Debug.Log("cura1");
        }
        else if (Left == true && Right == true && Down == false && Up == false && PressedLeft == true && PressedRight == false && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false && Up2 == false && Down2 == false)
        {
            PressedRight = true;
            TimeCancelSpells = 0;
            Debug.Log("cura2");
        }
        else if (Left == true && Right == true && Down == true && Up == false && PressedLeft == true && PressedRight == true && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false && Up2 == false && Down2 == false)
        {
            PressedDown = true;
            TimeCancelSpells = 0;
            Debug.Log("cura3");
        }
        else if (Left == true && Right == true && Down == true && Up == true && PressedLeft == true && PressedRight == true && PressedDown == true && PressedUp == false && PressedDown2 == false && PressedUp2 == false && Up2 == false && Down2 == false)
        {
            Debug.Log("cast heal");

            // cast spell
            if (HealSpell.activeInHierarchy == true)
            {
                // Leaving here exits spells entirely while the heal effect shows, skipping the
                // other blocks and the reset at the end for that call.
                return;
            }
            // The cast needs the ground, the spell, enough mana and a visible mana bar. PressedUp is
            // set even when the cast fails, so the same combo cannot retry until the 0.3 second reset.
            if (isground && KnowHealSpell && CurrentMana >= 30 && GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.activeSelf == true)
            {
                //Cura
                CastHealing();
            }
            PressedUp = true;
        }


        // Cast Haste

        if (Right == true && Down == false && Up == false && Left == false && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == false && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            TimeCancelSpells = 0;
            PressedRight = true;
            Debug.Log("haste1");
        }
        else if (Left == false && Right == true && Down == true && Up == false && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == true && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            PressedDown = true;
            TimeCancelSpells = 0;
            Debug.Log("haste2");
        }
        else if (Left == false && Right == true && Down == true && Up == true && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == true && PressedDown == true && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            PressedUp = true;
            TimeCancelSpells = 0;
            Debug.Log("haste3");
        }
        else if (Left == false && Right == true && Down == true && Up == true && Down2 == true && Up2 == false && PressedLeft == false && PressedRight == true && PressedDown == true && PressedUp == true && PressedDown2 == false && PressedUp2 == false)
        {
            PressedDown2 = true;
            TimeCancelSpells = 0;
            Debug.Log("haste4");
        }
        else if (Left == false && Right == true && Down == true && Up == true && Down2 == true && Up2 == true && PressedLeft == false && PressedRight == true && PressedDown == true && PressedUp == true && PressedDown2 == true && PressedUp2 == false)
        {


            Debug.Log("cast haste");
            // While haste runs, the final step leaves spells the same way.
            if (isTrailing == true)
            {
                return;
            }
            if (isground && KnowHasteSpell && CurrentMana >= 20 && GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.activeSelf == true)
            {
                CastHaste();
            }
            // Setting PressedUp2 stops this final step from matching again.
            PressedUp2 = true;
        }



        // cast shield

        if (Right == true && Down == false && Up == false && Left == false && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == false && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            TimeCancelSpells = 0;
            PressedRight = true;
            Debug.Log("shield1");
        }
        else if (Left == false && Right == true && Down == true && Up == false && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == true && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            PressedDown = true;
            TimeCancelSpells = 0;
            Debug.Log("shield2");
        }
        else if (Left == true && Right == true && Down == true && Up == false && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == true && PressedDown == true && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            PressedLeft = true;
            TimeCancelSpells = 0;
            Debug.Log("shield3");
        }
        else if (Left == true && Right == true && Down == true && Up == false && Down2 == true && Up2 == false && PressedLeft == true && PressedRight == true && PressedDown == true && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            PressedDown2 = true;
            TimeCancelSpells = 0;
            Debug.Log("shield4");
        }
        else if (Left == true && Right == true && Down == true && Up == true && Down2 == true && Up2 == false && PressedLeft == true && PressedRight == true && PressedDown == true && PressedUp == false && PressedDown2 == true && PressedUp2 == false)
        {

            Debug.Log("cast shield");
            if (isground && KnowShieldSpell && CurrentMana >= 40 && GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.activeSelf == true)
            {
                // Cast Shield
                CastShield();
            }
            // The final shield branch needs PressedUp2 clear, so this stops a repeat cast.
            PressedUp2 = true;
        }

        // Cast Holy
        if (Right == false && Down == true && Up == false && Left == false && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == false && PressedDown == false && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            TimeCancelSpells = 0;
            PressedDown = true;
            Debug.Log("holy1");
        }
        else if (Left == false && Right == false && Down == true && Up == true && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == false && PressedDown == true && PressedUp == false && PressedDown2 == false && PressedUp2 == false)
        {
            PressedUp = true;
            TimeCancelSpells = 0;
            Debug.Log("holy2");
        }
        else if (Left == true && Right == false && Down == true && Up == true && Down2 == false && Up2 == false && PressedLeft == false && PressedRight == false && PressedDown == true && PressedUp == true && PressedDown2 == false && PressedUp2 == false)
        {
            PressedLeft = true;
            TimeCancelSpells = 0;
            Debug.Log("holy3");
        }
        else if (Left == true && Right == true && Down == true && Up == true && Down2 == false && Up2 == false && PressedLeft == true && PressedRight == false && PressedDown == true && PressedUp == true && PressedDown2 == false && PressedUp2 == false)
        {
            PressedRight = true;
            TimeCancelSpells = 0;
            Debug.Log("holy4");
        }
        else if (Left == true && Right == true && Down == true && Up == true && Down2 == true && Up2 == false && PressedLeft == true && PressedRight == true && PressedDown == true && PressedUp == true && PressedDown2 == false && PressedUp2 == false)
        {
            PressedDown2 = true;
            TimeCancelSpells = 0;
            Debug.Log("holy5");
        }
        else if (Left == true && Right == true && Down == true && Up == true && Down2 == true && Up2 == true && PressedLeft == true && PressedRight == true && PressedDown == true && PressedUp == true && PressedDown2 == true && PressedUp2 == false)
        {

            Debug.Log("cast holy");
            if (isground && KnowHolySpell && CurrentMana >= 60 && GameObject.Find("GameOption").GetComponent<GameGUI>().ManaBar.activeSelf == true)
            {
                // Cast Holy
                CastHoly();
            }
            PressedUp2 = true;
        }

        // Once 0.3 s pass with no step, every combo flag clears; pressing Left, then Right 0.4 s
        // later, starts over.
        if (TimeCancelSpells > 0.3f)
        {
            Left = false;
            Right = false;
            Up = false;
            Up2 = false;
            Down = false;
            Down2 = false;
            PressedLeft = false;
            PressedRight = false;
            PressedUp = false;
            PressedDown = false;
            PressedUp2 = false;
            PressedDown2 = false;
        }

    }
    void CastHealing()
    {
        KnowHealSpell = true;
        // The caller has already checked that mana is at least 30.
        CurrentMana -= 30;
        HealSpell.SetActive(true);
        audio.PlayOneShot(PlayersAudios[9]);
        // Healing restores WeaponLevel points: at level 2 with 8 of 9 life and 0 of 1 fortified,
        // it ends at 9 and 1; it stops early once both pools are full.
        float Heal = GameObject.Find("GameOption").GetComponent<GameGUI>().WeaponLevel;
        while (Heal > 0)
        {
            if (CurrentLife < PlayerLife)
            {
                CurrentLife++;
                Heal--;
            }
            else if (CurrentFortifiedLife < FortifiedLife)
            {
                CurrentFortifiedLife++;
                Heal--;
            }
            else
            {
                Heal = 0;
            }
        }
        // DisableSpell sees HealSpell active and hides it after 1.3 s.
        StartCoroutine("DisableSpell");
    }
    void CastHoly()
    {
        KnowHolySpell = true;
        // ActiveHoly is only true from DisableSpell's 1 s mark until DisableHolySpell ends, so a
        // cast during the first second gets past this guard.
        if (ActiveHoly)
        {
            return;
        }
        CurrentMana -= 60;
        HolySpell.SetActive(true);
        audio.PlayOneShot(PlayersAudios[13]);
        // DisableSpell hides the visual and sets ActiveHoly after 1 s; DisableHolySpell clears
        // ActiveHoly after WeaponDamage seconds, counted from the cast.
        StartCoroutine("DisableSpell");
        StartCoroutine("DisableHolySpell");
    }
    void CastHaste()
    {
        KnowHasteSpell = true;
        audio.PlayOneShot(PlayersAudios[5]);
        CurrentMana -= 20;
        isTrailing = true;
        // Haste raises MoveSpeed by half, as it does the animation speed; its end takes it back.
        MoveSpeed *= 1.5f;
        // Ending haste is left to DisableSpell's trailing branch.
        StartCoroutine("DisableSpell");
        animatorPlayer.speed = 1.5f;
    }
    void CastShield()
    {
        KnowShieldSpell = true;
        audio.PlayOneShot(PlayersAudios[8]);
        CurrentMana -= 40;
        ShieldSpell.SetActive(true);
        // The shield stays on for WeaponDamage seconds, and GiveDamage caps hits at 1 while it
        // shows.
        StartCoroutine("DisableShieldSpell");
    }
    IEnumerator DisableSpell()
    {
        // Checks heal, then haste, then holy, in that order, and waits on the first that holds;
        // each caster starts it right after switching its own effect on.
        if (HealSpell.activeSelf == true)
        {
            yield return new WaitForSeconds(1.3f);
            HealSpell.SetActive(false);
        }
        else if (isTrailing == true)
        {
            yield return new WaitForSeconds(WeaponDamage);
            isTrailing = false;
            // Dividing by 1.5 takes the speed back, e.g. from 4.5 to 3, and the animator returns
            // to normal speed.
            MoveSpeed /= 1.5f;
            animatorPlayer.speed = 1f;
        }
        else if (HolySpell.activeSelf == true)
        {
            yield return new WaitForSeconds(1f);
            // ActiveHoly turns on as the visual hides, which starts the yellow blink in Update.
            ActiveHoly = true;
            HolySpell.SetActive(false);
        }
    }
    IEnumerator DisableShieldSpell()
    {
        yield return new WaitForSeconds(WeaponDamage);
        ShieldSpell.SetActive(false);
    }
    IEnumerator DisableHolySpell()
    {
        yield return new WaitForSeconds(WeaponDamage);
        // Ends the holy state that blocks recasting and drives the yellow blink.
        ActiveHoly = false;

    }

}
