/*
 * Spawns a boss when enabled and starts the fight when the player enters this object's trigger,
 * unless a bool field on the player's CharacterController, named by PlayerVariavelName and read
 * through reflection, is already true. Entering the trigger locks player control and raises both
 * walls; coroutines later hand the walls to the boss script and give control back, and disabling
 * this object destroys the spawned boss.
 */
using UnityEngine;
using System.Collections;

public class BossCreate : MonoBehaviour
{
    private GameObject Player;
    public string PlayerVariavelName;
    public Vector3 BossPosition;
    public GameObject Boss;
    public string BossScriptName;
    public float IntroductionTime;
    private GameObject BossC;
    public GameObject WallOne;
    public GameObject WallTwo;
    public PropertyAttribute Attribute;

    void OnEnable ()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        this.GetComponent<BoxCollider2D>().enabled = true;

        // GetField finds only a public field, and the cast requires it to be a bool; a true value
        // means this boss is not spawned.
        if (!(bool)Player.GetComponent<CharacterController>().GetType().GetField(PlayerVariavelName).GetValue(Player.GetComponent<CharacterController>()))
        {
            if (BossC == null)
                BossC = Instantiate(Boss, BossPosition, Quaternion.identity) as GameObject;
        }
    }
    void OnDisable ()
    {
        if (BossC != null)
            Destroy (BossC.gameObject);
    }
    void Update ()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        if (Player == null)
            return;
        if (Player.GetComponent<CharacterController>().CurrentLife <= 0)
        {
            WallOne.GetComponent<WallBoss>().Active = true;
            WallTwo.GetComponent<WallBoss>().Active = true;
        }
    }
    void OnTriggerEnter2D (Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if ((bool)coll.gameObject.GetComponent<CharacterController>().GetType().GetField(PlayerVariavelName).GetValue(coll.gameObject.GetComponent<CharacterController>()))
                return;

            Player.GetComponent<CharacterController>().CancelControl = true;
            WallOne.GetComponent<WallBoss>().Active = true;
            WallTwo.GetComponent<WallBoss>().Active = true;

            // Disabling the trigger keeps the fight from being started twice.
            this.GetComponent<BoxCollider2D>().enabled = false;
            StartCoroutine("StartBoss");
            StartCoroutine("Introduction");
        }
    }
    IEnumerator DestroyBoss ()
    {
        yield return new WaitForSeconds (1.5f);
       Destroy (BossC.gameObject);
    }
    IEnumerator Introduction ()
    {
        yield return new WaitForSeconds (IntroductionTime);
        Player.GetComponent<CharacterController>().CancelControl = false;
    }
    IEnumerator StartBoss ()
    {
        yield return new WaitForSeconds (2);
        // The boss component is matched by class name, so BossScriptName must equal its type name
        // exactly, and that type must declare public fields named ActiveBoss, Wall1 and Wall2.
        foreach (Component c in BossC.GetComponents<Component>())
        {
            if (c.GetType().Name == BossScriptName)
            {
                c.GetType().GetField("ActiveBoss").SetValue(c, true);
                c.GetType().GetField("Wall1").SetValue(c, WallOne);
                c.GetType().GetField("Wall2").SetValue(c, WallTwo);
            }
        }
    }
}
