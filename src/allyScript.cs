/*
 * Drives a horse in one of two modes chosen by isAlly. As an ally it hides its plane and follows
 * the player. While the player is within 20 units, it also chases and damages an aggressive,
 * living enemy that its trigger picked up. Otherwise it switches at random between standing and
 * wandering, and steers back once more than 10 units from its start position. Start gives it a
 * random skin and, for a child, a smaller scale.
 */
using UnityEngine;

public class allyScript : MonoBehaviour
{

    public bool isAlly, needFight;
    public int lvlNeed;
    public float damage = 1f, turnSpeed;
    /// <summary>
    /// Random state flags for wandering: walk or stand, turn right or left, and whether to turn at
    /// all.
    /// </summary>
    bool changeRot, changeStand, changeWalkRot;
    public Animation anim;
    GameObject pl;
    GameObject enemy;
    Vector3 startPos;
    public Texture[] horseTexture;
    public SkinnedMeshRenderer mat;
    public string[] stayAnims;
    public bool iFuckedWithYou, iAmYourChild;
    public GameObject plane;

    void Start()
    {
        pl = GameObject.Find("Player");
        startPos = transform.position;
        // Integer Random.Range(0, 2) yields 0 or 1, an even chance of starting in the walk or the
        // stand state.
        int sleepOrNot = Random.Range(0, 2);
        if (sleepOrNot == 0)
        {
            changeStand = false;
        }
        if (sleepOrNot == 1)
        {
            changeStand = true;
        }
        mat.material.mainTexture = horseTexture[Random.Range(0, horseTexture.Length)];
        // Both conditions must hold: a child whose second flag is still false is shrunk to 0.6
        // once, and setting that flag stops it from happening again.
        if (iAmYourChild)
        if(iFuckedWithYou == false)
        {
            iFuckedWithYou = true;
            transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
    }


    void Update()
    {
        // Zeroes pitch and roll every frame so the horse stays upright after physics pushes or
        // after LookRotation toward targets at other heights.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        if (isAlly)
        {
            if (plane.activeInHierarchy)
                plane.SetActive(false);
            // The enemy is pursued only while the player is within 20 units; farther away the
            // horse goes back to following.
            if (enemy != null && Vector3.Distance(transform.position, pl.transform.position) < 20)
            {
                if (enemy.GetComponent<BotController>().agressive == true && enemy.GetComponent<BotController>().healthCurrent > 0)
                {
                    transform.rotation = Quaternion.LookRotation(enemy.transform.position - transform.position, Vector3.up);
                    if (Vector3.Distance(transform.position, enemy.transform.position) > 3)
                    {
                        anim.CrossFade("Horse_Armature_horse_run");
                        // Run speed is 1.7 * 6 = 10.2 units per second.
                        transform.position += transform.forward * 1.7f * 6f * Time.deltaTime;
                    }
                    else
                    {
                        anim.CrossFade("Horse_Armature_horse_attack1");
                        // Values 0 to 5 pass out of 0 to 99, so damage lands on about 6 percent of
                        // the frames spent in attack range.
                        int randomDmg = Random.Range(0, 100);
                        if(randomDmg <= 5)
                        {
                            enemy.GetComponent<BotController>().healthCurrent -= damage;
                        }
                    }
                }
                else
                {
                    // A calm or dead target is dropped and the horse heads back toward the player.
                    enemy = null;
                    transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
                    // Within 8 units it idles on a random stay animation, switching only when
                    // neither the eat nor the stay clip is playing.
                    if (Vector3.Distance(transform.position, pl.transform.position) > 8)
                    {
                        transform.position += transform.forward * 1.7f * 6f * Time.deltaTime;
                        anim.CrossFade("Horse_Armature_horse_run");
                    }
                    else if (!anim.IsPlaying("Horse_Armature_horse_eat") && !anim.IsPlaying("Horse_Armature_horse_stay"))
                        anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
                }
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
                if (Vector3.Distance(transform.position, pl.transform.position) > 8f)
                {
                    anim.CrossFade("Horse_Armature_horse_run");
                    transform.position += transform.forward * 1.7f * 6f * Time.deltaTime;
                }
                else 
                if(!anim.IsPlaying("Horse_Armature_horse_eat") && !anim.IsPlaying("Horse_Armature_horse_stay"))
                    anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
            }
        }
        else
        {
            // Range(0, 201) yields 0 to 200, so each extreme has a 1 in 201 chance per frame of
            // flipping the state; the rolls below set turn direction and whether to turn the same
            // way.
            int roll = Random.Range(0, 201);
            if (roll == 0)
            {
                changeStand = false;//sleep
            }
            if (roll == 200)
            {
                changeStand = true;//walk
            }

            if (changeStand == true)
            {
                //check diectionTimer for random dir
                int rollForRot = Random.Range(0, 201);
                if (rollForRot == 0)
                {
                    changeRot = false;//left
                }
                if (rollForRot == 200)
                {
                    changeRot = true;//right
                }
                int rollForWalk = Random.Range(0, 201);
                if (rollForWalk == 0)
                {
                    changeWalkRot = false;//left
                }
                if (rollForWalk == 200)
                {
                    changeWalkRot = true;//right
                }
                if (changeWalkRot == true)
                {
                    if (changeRot)
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
                    }
                }


                anim.Play("Horse_Armature_horse_walk");
                // Wandering moves forward one unit per second.
                transform.position += transform.forward * Time.deltaTime;
                // Past 10 units from the start it turns in the same direction as a left turn at
                // twice turnSpeed, so it curves back instead of drifting away.
                if (Vector3.Distance(transform.position, startPos) > 10)
                {
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * 2f * Time.deltaTime, 0);
                }
            }
            else
            {
                //sleep
                if (!anim.IsPlaying("Horse_Armature_horse_eat") && !anim.IsPlaying("Horse_Armature_horse_stay"))
                    anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);

            }
        }
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("ally"))
        {
            // Pushes against the collision impulse so that horses touching each other separate.
            GetComponent<Rigidbody>().AddForce(coll.impulse * -1f);
        }
    }
    void OnTriggerStay(Collider coll)
    {
        if (isAlly)
        {
            if (coll.CompareTag("Animal"))
            {
                // Keeps the first animal found; others that enter are ignored until the target
                // clears.
                if (enemy == null)
                    enemy = coll.gameObject;
            }
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (isAlly)
        {
            if (coll.CompareTag("Animal"))
            {
                // Any animal leaving the trigger clears the target, whichever one it was.
                enemy = null;
            }
        }
    }

}
