/*
 * Drives the player's horse from the joystick position held by the GameManager singleton: it moves
 * and turns the horse, keeps health, energy and food as integer stats with timed decay and regen,
 * and picks legacy Animation clips through an animstate code. Update runs every frame to handle
 * death, the speed boost timer, the stat bars and the upper clamps, and only in the Play state
 * calls UpdateStats, AnimUpdate, AnimalEvents and UpdateMissionCheck in that order; FixedUpdate
 * likewise calls UpdateMovement only in Play. Public actions such as PlayerAttack, PlayerJump,
 * PlayerFood and PlayerRun set timers (attackf, attackfBack, jumpf, eatf, speedTimer) that
 * AnimUpdate and Update later count down. Contact with the world comes from two
 * PlayerTriggerCollider components, PTC and PTCBack, whose colobj and coltag this class reads and
 * sometimes clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Material whose color Awake loads from the CR, CG, CB and CA PlayerPrefs keys, defaulting to
    /// opaque black when none are saved.
    /// </summary>
    public Material horseView;
    /// <summary>
    /// Scales the energy term of runSpeed in UpdateMovement; 1 leaves it unchanged.
    /// </summary>
    [HideInInspector] public float runSpeed_multiplier = 1f;
    /// <summary>
    /// Scales every hit dealt by PlayerAttack, SpellSwipe and SpellBeckAttack.
    /// </summary>
    [HideInInspector] public float dmg_multiplier = 1f;

    /// <summary>
    /// Quest item icon that GetQuest shows for quest types 0 and 1, with itemCount holding the
    /// required number.
    /// </summary>
    public GameObject itemImage;
    public Text itemCount;

    public AudioSource galopSound;

    /// <summary>
    /// Finds the scene object with exactly this name on every call and plays its AudioSource.
    /// </summary>
    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// XP and level live in gm.playerInfo rather than on this component, so these accessors read
    /// and write the GameManager's copy.
    /// </summary>
    public int GetXP()
    {
        return gm.playerInfo.XP;
    }

    public void SetXP(int x)
    {
        gm.playerInfo.XP = x;
    }

    public int GetPLEVEL()
    {
        return gm.playerInfo.PLEVEL;
    }

    public void SetPLEVEL(int x)
    {
        gm.playerInfo.PLEVEL = x;
    }

    /// <summary>
    /// Spends 10 energy to double speedFocus, which multiplies every movement band in MovePlayer,
    /// for 5 seconds; Update counts speedTimer down and sets speedFocus back to 1. Calling again
    /// during a boost restarts the 5 seconds and spends another 10.
    /// </summary>
    public void PlayerRun()
    {
        if (energyCurrent >= 10)
        {
            energyCurrent -= 10;
            speedFocus = 2f;
            speedTimer = 5;
        }
    }

    /// <summary>
    /// Costs 80 energy and restores half of healthMax by integer division (healthMax 75 gives +37),
    /// then clamps health to the maximum.
    /// </summary>
    public void SpellHeal()
    {
        if (energyCurrent >= 80)
        {
            healthCurrent += healthMax / 2;
            energyCurrent -= 80;

            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            if (healthCurrent > healthMax)
            {
                healthCurrent = healthMax;
            }
        }
    }

    /// <summary>
    /// Pauses the game, recounts active quests as givers in state 2 or 3, then acts on the giver
    /// PTC currently holds: in state 1 it opens the grownUp window with the quest text, and in
    /// state 3 it pays the Reward, returns the giver to state 0 and resumes Play.
    /// </summary>
    public void GetQuest()
    {
        gm.ChangeState("Pause");

        // Counted from scratch each time, so the shown number stays right however many givers
        // changed state since the last count.
        activeQuestsNumber = 0;
        foreach (var item in gm.questGivers)
        {
            if (item.GetComponent<questgiver>().state == 2 || item.GetComponent<questgiver>().state == 3)
            {
                activeQuestsNumber++;
            }
        }
        activeQuests.text = activeQuestsNumber.ToString();
        Debug.Log(activeQuestsNumber);

        if (PTC.colobj != null)
        {
            if (PTC.colobj.GetComponent<questgiver>().state == 1)
            {
                questgiver curQuest = PTC.colobj.GetComponent<questgiver>();
                gm.grewUpText.text = curQuest.questText;
                // Types 0 and 1 show the icon at itemNumber in itemsImages together with the
                // required count; every other type hides the icon.
                if (curQuest.questType == 0 || curQuest.questType == 1)
                {
                    itemImage.GetComponent<Image>().sprite = curQuest.itemsImages[curQuest.itemNumber].GetComponent<Image>().sprite;
                    itemCount.text = curQuest.numberOfItems.ToString();
                    itemImage.SetActive(true);
                }
                else
                {
                    itemImage.SetActive(false);
                }
                grownUp.SetActive(true);
            }
            // This is the only path here that resumes Play; the decrement removes the giver just
            // returned to state 0 from the count above.
            if (PTC.colobj.GetComponent<questgiver>().state == 3)
            {
                PTC.colobj.GetComponent<questgiver>().Reward();
                PTC.colobj.GetComponent<questgiver>().ChangeState(0);
                gm.ChangeState("Play");
                activeQuestsNumber--;
                activeQuests.text = activeQuestsNumber.ToString();
            }
        }
    }

    /// <summary>
    /// Moves the offered giver to state 2, which the recount below then includes; PTC.colobj must
    /// still hold a giver when this runs.
    /// </summary>
    public void Agree()
    {
        PTC.colobj.GetComponent<questgiver>().ChangeState(2);

        activeQuestsNumber = 0;
        foreach (var item in gm.questGivers)
        {
            if (item.GetComponent<questgiver>().state == 2 || item.GetComponent<questgiver>().state == 3)
            {
                activeQuestsNumber++;
            }
        }
        activeQuests.text = activeQuestsNumber.ToString();
        Debug.Log(activeQuestsNumber);
    }

    /// <summary>
    /// Declining returns the giver to state 0.
    /// </summary>
    public void Disagree()
    {
        PTC.colobj.GetComponent<questgiver>().ChangeState(0);
    }

    /// <summary>
    /// Needs 25 energy and no eat or front attack in progress. It starts attackfBack, which makes
    /// AnimUpdate hold animstate 6 while it runs, and hits whatever PTCBack holds tagged Animal for
    /// double damage.
    /// </summary>
    public void SpellBeckAttack()
    {
        if (eatf == 0 && attackf == 0 && energyCurrent >= 25)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 25;
            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            attackfBack = attacktimer;
            // attacktimer is 0.8 from Awake, so the 0.2 test passes on this call; damage lands
            // once, here, and not while the timer runs down.
            if (attackfBack > 0.2f && PTCBack.coltag == "Animal")
            {
                if (PTCBack.colobj != null)
                {
                    PTCBack.colobj.GetComponent<BotController>().healthCurrent -= (Damage * 2 * dmg_multiplier);
                }
                SoundPlay("soundPunch");
            }
            animstate = 6;
        }
    }

    /// <summary>
    /// Follows the same flow as PlayerAttack through PTC but needs and spends 45 energy and deals
    /// double damage: Damage 10 with dmg_multiplier 1.5 takes 30 health.
    /// </summary>
    public void SpellSwipe()
    {
        if (energyCurrent >= 45 && eatf == 0 && attackf == 0)
        {
            energyCurrent -= 45;
            SoundPlay("soundPlayerAttack");
            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            attackf = attacktimer;
            if (attackf > 0.2f && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= (Damage * 2 * dmg_multiplier);
                }
                SoundPlay("soundPunch");
            }
            animstate = 4;
            // Replaces the current rigidbody velocity with forward times attackSpeed, producing a
            // lunge.
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }

    /// <summary>
    /// Picks idle (0) or turn-in-place (5) only when forward input is near zero and no eat or
    /// attack is running, but always applies the yaw of JoyPos.x times turnSpeed times 2 degrees
    /// per call; x 0.5 with turnSpeed 3 turns 3 degrees each fixed step.
    /// </summary>
    public void RotatePlayer()
    {
        if (eatf == 0 && attackf == 0)
        {
            if (Mathf.Abs(gm.JoyPos.y) < 0.1f)
            {
                if (Mathf.Abs(gm.JoyPos.x) < 0.6f)
                {
                    animstate = 0;
                }
                else
                {
                    animstate = 5;
                }
            }
        }
        player.transform.Rotate(new Vector3(0f, gm.JoyPos.x * turnSpeed * 2, 0f));
    }

    /// <summary>
    /// Builds one step of displacement from JoyPos.y in three bands, each scaled by speedFocus:
    /// above 0.8 it runs at 1.5 times runSpeed, between 0 and 0.8 it walks at runSpeed divided by
    /// 1.5, and below 0 it backs off at a third. With y at 1 and a boost active, the step is 3
    /// times runSpeed times the fixed step. A y of exactly 0.8 or 0 matches no band and leaves vel
    /// at zero.
    /// </summary>
    public void MovePlayer()
    {
        if (eatf == 0 && attackf == 0)
        {
            vel = Vector3.zero;
            player.GetComponent<Rigidbody>().useGravity = true;
            if (gm.JoyPos.y > 0.8f)
            {
                animstate = 1;
                vel += transform.forward * runSpeed * 1.5f * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus;
            }
            else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0f)
            {
                animstate = 2;
                vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus / 1.5f;
            }
            else if (gm.JoyPos.y < 0f)
            {
                animstate = 5;
                vel += transform.forward * runSpeed * Time.fixedDeltaTime * (gm.JoyPos.y / 3) * speedFocus;
            }
            if (vel != Vector3.zero)
            {
                // This runs from FixedUpdate, where Time.deltaTime returns the fixed step, so the
                // value passes 1 after about 4 seconds of movement and pays 5 XP below.
                XPforRun += Time.deltaTime / 4;
                // While the boost is on, the field of view widens by 10 degrees per second;
                // otherwise it narrows back toward 70.
                if (speedFocus == 2f)
                {
                    GameObject.Find("Camera").GetComponent<Camera>().fieldOfView += 10 * Time.deltaTime;
                }
                else
                {
                    if (GameObject.Find("Camera").GetComponent<Camera>().fieldOfView > 70f)
                    {
                        GameObject.Find("Camera").GetComponent<Camera>().fieldOfView -= 10 * Time.deltaTime;
                    }
                }
            }
            else
            {
                if (GameObject.Find("Camera").GetComponent<Camera>().fieldOfView > 70f)
                {
                    GameObject.Find("Camera").GetComponent<Camera>().fieldOfView -= 10 * Time.deltaTime;
                }
            }

            if (XPforRun > 1f)
            {
                XPforRun = 0;
                gm.playerInfo.XP += 5;
            }

            player.transform.Translate(vel);

            // sound
            if(vel.magnitude > 0)
            {
                // Outside eating and attacking, the gallop sound follows movement; while either
                // runs, the mute state from the last step stays.
                galopSound.mute = false;
            }
            else
            {
                galopSound.mute = true;
            }
        }
    }

    /// <summary>
    /// Allowed whenever no eat or attack timer runs, even at low energy, because it spends 5 and
    /// clamps at 0. It hits what PTC holds, if tagged Animal, for Damage times dmg_multiplier, then
    /// lunges.
    /// </summary>
    public void PlayerAttack()
    {
        if (eatf == 0 && attackf == 0)
        {
            SoundPlay("soundPlayerAttack");
            energyCurrent -= 5;
            if (energyCurrent < 0)
            {
                energyCurrent = 0;
            }

            // attackf keeps AnimUpdate on animstate 4 and blocks moving, eating and further
            // attacks until it reaches 0, 0.8 seconds later.
            attackf = attacktimer;
            if (attackf > 0.2f && PTC.coltag == "Animal")
            {
                if (PTC.colobj != null)
                {
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= (Damage * dmg_multiplier);
                }
                SoundPlay("soundPunch");
            }
            animstate = 4;
            player.GetComponent<Rigidbody>().velocity = player.transform.forward * attackSpeed;
        }
    }

    /// <summary>
    /// Needs the food button that AnimalEvents shows. It sets eatf to eattimer (2), and
    /// AnimalEvents treats eatf above 0.2 as the signal to consume food or water.
    /// </summary>
    public void PlayerFood()
    {
        if (btnFood.activeSelf && eatf == 0 && attackf == 0)
        {
            animstate = 3;
            eatf = eattimer;
        }
    }

    /// <summary>
    /// Only allowed when inair is false. Velocity points from the horse toward trJump and is scaled
    /// by jumpSpeed, so the arc depends on where trJump sits; the jump spends 10 energy.
    /// </summary>
    public void PlayerJump()
    {
        if (inair == false)
        {
            isJump = true;
            // AnimUpdate counts jumpf down and holds animstate 7 until jumptimer (0.8 from Awake)
            // runs out.
            jumpf = jumptimer;
            SoundPlay("soundJump");
            energyCurrent -= 10;
            player.GetComponent<Rigidbody>().velocity = (trJump.position - player.transform.position) * jumpSpeed;
            if (isJump == true)
            {
                animstate = 7;
            }
        }
    }

    private void Start()
    {
        TEXTMISS.text = "Save the world!";
    }

    /// <summary>
    /// Runs each Play frame and turns PTC's current contact into UI and effects: the quest button
    /// with the take or give sprite for givers in state 1 or 3, and the food button for food or
    /// water.
    /// </summary>
    public void AnimalEvents()
    {
        if (PTC.coltag == "Questgiver" && PTC.colobj != null)
        {
            if (PTC.colobj.GetComponent<questgiver>().state == 1 || PTC.colobj.GetComponent<questgiver>().state == 3)
            {
                btnGetQuest.SetActive(true);
                if (PTC.colobj.GetComponent<questgiver>().state == 1)
                {
                    btnGetQuest.GetComponent<Image>().sprite = takeQ;
                }
                else
                {
                    btnGetQuest.GetComponent<Image>().sprite = giveQ;
                }
            }
            else
            {
                btnGetQuest.SetActive(false);
            }
        }
        else
        {
            btnGetQuest.SetActive(false);
        }
        if ((PTC.coltag == "food" || PTC.coltag == "water") && PTC.colobj != null)
        {
            btnFood.SetActive(true);
            ColliderCheck = true;
            // eatf starts at 2 and AnimUpdate lowers it by 16 per second, so it stays above 0.2
            // for about 0.11 seconds after PlayerFood.
            if (eatf > 0.2f)
            {
                EatfCheck = true;
                // Food is consumed once, giving 80 food, 12 health, 3 energy and 20 XP. The object
                // is destroyed, eatf is zeroed and PTC is cleared so the next frame does not match
                // it again.
                if (PTC.coltag == "food")
                {
                    DestroyCheck = true;
                    currentEat++;
                    foodCurrent += 80;
                    healthCurrent += 12;
                    energyCurrent += 3;
                    gm.playerInfo.XP += 20;
                    Destroy(PTC.colobj);
                    SoundPlay("soundEat");
                    eatf = 0;
                    PTC.colobj = null;
                    PTC.coltag = null;
                }
                else if (PTC.coltag == "water")
                {
                    // Water is not consumed and eatf is left running, so this repeats on every
                    // frame of that 0.11-second window, adding 1 health and 1 energy each time.
                    healthCurrent += 1;
                    energyCurrent += 1;
                    SoundPlay("soundWater");
                }
                btnFood.SetActive(false);
                PTC.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            PTC.GetComponent<BoxCollider>().enabled = true;
            btnFood.SetActive(false);
        }
    }

    /// <summary>
    /// Counts down the action timers and turns animstate into a clip. Order matters: a running
    /// attack timer forces 4, then a back attack forces 6, then a jump forces 7, each overriding
    /// the one before. Clip speeds reset to 1 on every call and are raised only for run, eat and
    /// attack.
    /// </summary>
    public void AnimUpdate()
    {
        // Eating decays 16 times faster than real time, so eattimer 2 lasts 0.125 seconds.
        eatf -= Time.deltaTime * 16;
        if (eatf < 0)
        {
            eatf = 0;
        }

        attackf -= Time.deltaTime;
        if (attackf < 0)
        {
            attackf = 0;
        }
        else
        {
            animstate = 4;
        }

        attackfBack -= Time.deltaTime;
        if (attackfBack < 0f)
        {
            attackfBack = 0;
        }
        else
        {
            animstate = 6;
        }

        // Enumerating an Animation yields one AnimationState per clip.
        foreach (AnimationState item in anim)
        {
            item.speed = 1;
        }

        if (isJump)
        {
            jumpf -= Time.deltaTime;
            animstate = 7;

            if (jumpf < 0f)
            {
                jumpf = 0;
                isJump = false;
            }
        }

        if (healthCurrent > 0)
        {
            if (animstate == 0)
            {
                // Lets a running eat or stay clip finish, otherwise cross-fades to a random
                // stayAnims entry; Random.Range with int bounds excludes the upper bound, so the
                // index stays in range.
                if (!anim.IsPlaying("Horse_Armature_horse_eat") && !anim.IsPlaying("Horse_Armature_horse_stay"))
                {
                    anim.CrossFade(stayAnims[UnityEngine.Random.Range(0, stayAnims.Length)]);
                }
            }
            else if (animstate == 1)
            {
                anim.CrossFade("Horse_Armature_horse_run");

                foreach (AnimationState item in anim)
                {
                    item.speed = 1.3f;
                }
            }
            else if (animstate == 2)
            {
                anim.CrossFade("Horse_Armature_horse_walk");
            }
            else if (animstate == 3)
            {
                foreach (AnimationState item in anim)
                {
                    item.speed = 2.5f;
                }
                anim.CrossFade("Horse_Armature_horse_eat");
            }
            else if (animstate == 10)
            {
                anim.CrossFade("NONE");
            }
            else if (animstate == 4)
            {
                foreach (AnimationState item in anim)
                {
                    item.speed = 2;
                }
                anim.CrossFade("Horse_Armature_horse_attack1");
            }
            else if (animstate == 5)
            {
                anim.Play("Horse_Armature_horse_walk");
            }
            else if (animstate == 6)
            {
                anim.CrossFade("Horse_Armature_horse_attack0");
            }
            else if (animstate == 7)
            {
                anim.Play("Horse_Armature_horse_jump");
            }
        }
        else
        {
            // With no health left, only the death clip plays, once Update has set animstate 12.
            if (animstate == 12)
            {
                anim.Play("Horse_Armature_horse_death");
            }
        }
    }

    /// <summary>
    /// Public entry to the stat update, so it can run outside the Play-state check in Update.
    /// </summary>
    public void UpdateStatsNow()
    {
        UpdateStats();
    }

    void UpdateStats()
    {
        // trForward is restored to its saved scale every frame and, for one frame each second,
        // flattened to a depth of 0.01.
        trForward.localScale = trforlocalscale;
        trft += Time.deltaTime;
        if (trft > 1)
        {
            trft = 0;
            trForward.localScale = new Vector3(trforlocalscale.x, trforlocalscale.y, 0.01f);
        }

        // The threshold grows by 250 per level: level 1 needs more than 500 XP and level 2 more
        // than 750. One level is granted per call and XP is then reset to 0, so any surplus is
        // dropped.
        if (gm.playerInfo.XP > 250 + gm.playerInfo.PLEVEL * 250)
        {
            SoundPlay("soundLvl");
            // Skill points are kept in PlayerPrefs rather than playerInfo, and are saved at the
            // end of this method.
            PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
            gm.playerInfo.PLEVEL++;
            gm.ChangeState("Pause");
            newLevelWindow.SetActive(true);
            FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player reached level ", gm.playerInfo.PLEVEL.ToString());
            // Every third level (3, 6, 9) adds one to childAmount.
            if (gm.playerInfo.PLEVEL % 3 == 0)
            {
                gm.playerInfo.childAmount++;
            }
            currentLevel++;
            gm.playerInfo.XP = 0;
        }

        // Every 4 seconds food drops by 2; once it reaches 0, each tick costs 1 health instead and
        // plays the red fade.
        t += Time.deltaTime;
        if (t > 4)
        {
            t = 0;
            foodCurrent -= 2;
            if (foodCurrent <= 0)
            {
                healthCurrent -= 1;
                gm.timeToAds = 0;
                gm.timeFromDamage = 10;
                inFd.sas = 3;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                foodCurrent = 0;
            }
        }

        counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds runSpeed each fixed step. energyCurrent * 100 / energyMax is integer math, so 33 of
    /// 120 energy gives 27; that is multiplied by runSpeed_multiplier, divided by 20 and added to
    /// maxspeed, here 1.35 more with multiplier 1.
    /// </summary>
    void UpdateMovement()
    {
        runSpeed = energyCurrent * 100 / energyMax * runSpeed_multiplier / 20 + maxspeed;

        if (gm.JoyPos.x < 0f)
        {
            RotatePlayer();
        }
        else if (gm.JoyPos.x > 0f)
        {
            RotatePlayer();
        }

        // The joystick background is invisible at rest and faint (alpha 0.1) while any input is
        // held.
        if(gm.JoyPos.x == 0 && gm.JoyPos.y == 0)
        {
            GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0);
        }
        else
        {
            GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0.1f);
        }

        MovePlayer();

        // Returns to idle with no input, except while eating, so the eat clip is not cut off.
        if(gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0)
        {
            animstate = 0;
        }

        // tenergy always accumulates. At rest it pays 1 energy per 0.15 seconds up to energyMax,
        // and forward input past 0.5 costs 1 per second. Other input neither pays nor costs, so
        // the timer keeps growing and the first idle step afterwards pays at once.
        tenergy += Time.deltaTime;
        if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0)
        {
            if (tenergy > 0.15f)
            {
                tenergy = 0;
                energyCurrent += 1;
                if (energyCurrent >= energyMax)
                {
                    energyCurrent = energyMax;
                }
            }
        }
        else
        {
            if (gm.JoyPos.y > 0.5f && tenergy > 1f)
            {
                tenergy = 0;
                energyCurrent -= 1;
                if (energyCurrent <= 0)
                {
                    energyCurrent = 0;
                }
            }
        }
    }

    void UpdateDebug()
    {
    }

    /// <summary>
    /// Order matters: maxspeed must capture the inspector runSpeed before UpdateMovement overwrites
    /// it, and gm must be set before LoadPlayerData runs. Stats start full, and the level is raised
    /// to at least 1.
    /// </summary>
    private void Awake()
    {
        // The Animation component on the third playerAges entry plays every clip.
        anim = playerAges[2].GetComponent<Animation>();

        //Load color 
        Color loadcolor = new Color(PlayerPrefs.GetFloat("CR", 0f), PlayerPrefs.GetFloat("CG", 0f), PlayerPrefs.GetFloat("CB", 0f), PlayerPrefs.GetFloat("CA", 1f));
        if (loadcolor != horseView.color)
            horseView.color = loadcolor;

        //oroginal horse speed
        jumptimer = 0.8f;
        maxspeed = runSpeed;
        trforlocalscale = trForward.localScale;
        animals = GameObject.FindGameObjectsWithTag("Animal");
        player.GetComponent<Rigidbody>().useGravity = true;
        gm = GameManager.Instance;
        rbpl = player.GetComponent<Rigidbody>();
        animstate = 0;
        eattimer = 2f;
        attacktimer = 0.8f;
        gm.LoadPlayerData();
        healthCurrent = healthMax;
        energyCurrent = energyMax;
        foodCurrent = foodMax;
        if (gm.playerInfo.PLEVEL <= 1)
        {
            gm.playerInfo.PLEVEL = 1;
        }

        if (healthCurrent <= 0)
        {
            healthCurrent = healthMax;
            energyCurrent = gm.playerInfo.PENERGY;
            foodCurrent = foodMax;
            if (gm.playerInfo.PLEVEL <= 1)
            {
                gm.playerInfo.PLEVEL = 1;
            }
        }
    }

    /// <summary>
    /// Started once per death by Update. After 1.2 seconds it plays the fade, moves the horse to
    /// stPos and sets health, energy and food to half their maximums; 3.5 seconds later it hides
    /// the fade image and clears oneDeath so a later death can trigger again.
    /// </summary>
    private IEnumerator death()
    {
        yield return new WaitForSeconds(1.2f);
        SoundPlay("soundRespawn");
        FadeDeath.GetComponent<FadeRed>().StartFade();
        yield return new WaitForSeconds(0.1f);
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        healthCurrent = healthMax / 2;
        energyCurrent = energyMax / 2;
        foodCurrent = foodMax / 2;
        yield return new WaitForSeconds(3.5f);
        FadeDeath.GetComponent<Image>().enabled = false;
        oneDeath = false;
        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player died at level", currentLevel.ToString());
    }

    /// <summary>
    /// Plays the win sound, hides the GameMenu object and hands over to gm.Win.
    /// </summary>
    public void WINWIN()
    {
        gm.playerInfo.XP = GetXP();
        SoundPlay("soundWin");
        GameObject.Find("GameMenu").SetActive(false);

        gm.playerInfo.XP = GetXP();
        gm.Win();
    }

    /// <summary>
    /// Delegates to every quest giver listed on the GameManager.
    /// </summary>
    public void ShowProgress()
    {
        foreach (var item in gm.questGivers)
        {
            item.GetComponent<questgiver>().ShowProgress();
        }
    }

    /// <summary>
    /// Death here also calls gm.Lose and stops the horse's animation, while Update separately
    /// starts the respawn coroutine.
    /// </summary>
    void UpdateMissionCheck()
    {
        // In the same frame, Update has already started death() for health at or below 0; setting
        // the stats to 25 here stops this check from repeating, and death() later overwrites them
        // with half maximums.
        if (healthCurrent <= 0)
        {
            healthCurrent = 25;
            foodCurrent = 25;
            energyCurrent = 25;
            anim.Stop();
            SoundPlay("soundPlayerDamage");
            gm.Lose();
        }

        // Every giver checks its own completion on each Play frame.
        foreach (var item in gm.questGivers)
        {
            item.GetComponent<questgiver>().CheckForComplete();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            PlayerPrefs.DeleteAll();
        }
        // Uses an integer percentage, so healthMax 100 with health 25 gives 25, inside the low
        // band. Inside the band, inHp.sas is set to 3 each time health falls below the last value
        // seen; outside it, hpCheck simply tracks health.
        if ((healthCurrent * 100 / healthMax) <= 25)
        {
            if (hpCheck > healthCurrent)
            {
                inHp.sas = 3;
                hpCheck = healthCurrent;
            }
        }
        else
        {
            hpCheck = healthCurrent;
        }
        if (healthCurrent <= 0)
        {
            // oneDeath lets this fire once; death() clears it after the respawn.
            if (!oneDeath)
            {
                oneDeath = true;
                SoundPlay("soundDie");
                FadeDeath.GetComponent<Image>().enabled = true;
                animstate = 12;
                StartCoroutine(death());
            }
        }

        // Ends the PlayerRun boost when its timer runs out.
        if (speedTimer > 0)
        {
            speedTimer -= Time.deltaTime;
        }
        else
        {
            speedFocus = 1f;
            speedTimer = 0;
        }

        // The float casts avoid integer division, which would leave every bar at 0 below maximum.
        barHealth.fillAmount = (float)healthCurrent / healthMax;
        barEnergy.fillAmount = (float)energyCurrent / energyMax;
        barFood.fillAmount = (float)foodCurrent / foodMax;

        // Caps all three stats, since gains elsewhere, such as eating or healing, may overshoot.
        if (healthCurrent > healthMax)
        {
            healthCurrent = healthMax;
        }

        if (energyCurrent > energyMax)
        {
            energyCurrent = energyMax;
        }

        if (foodCurrent > foodMax)
        {
            foodCurrent = foodMax;
        }

        // Stat decay, animation and events run only in the Play state; the Pause set by quests and
        // level-ups freezes them.
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateStats();
            AnimUpdate();
            AnimalEvents();
            UpdateMissionCheck();
            UpdateDebug();
        }
    }

    public void FixedUpdate()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            UpdateMovement();
        }
    }

    private static PlayerController _instance;

    /// <summary>
    /// Found on first use and then cached; FindObjectOfType returns null when no PlayerController
    /// exists in the scene.
    /// </summary>
    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerController>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Set while a death sequence runs, so Update starts death() only once per death.
    /// </summary>
    private bool oneDeath;
    public GameObject newLevelWindow;
    public GameObject grownUp;
    public GameObject Shop;

    public GameObject reburthBtn;
    public GameObject mommy;
    public GameObject player;
    public GameObject agingParticles;
    public GameObject[] playerAges;

    public GameObject btnGetQuest;
    public GameObject btnGetAlly;
    public Text activeQuests;
    private int activeQuestsNumber;

    /// <summary>
    /// The inspector value is kept as the base in maxspeed, and UpdateMovement replaces this field
    /// each fixed step.
    /// </summary>
    public float runSpeed;
    /// <summary>
    /// Movement multiplier: 2 during a PlayerRun boost, 1 otherwise.
    /// </summary>
    public float speedFocus;
    public float turnSpeed;
    public float attackSpeed;

    public Transform trForward;
    public Transform trCenter;

    /// <summary>
    /// Seconds left on the boost.
    /// </summary>
    public float speedTimer;

    public int healthMax;
    /// <summary>
    /// Stats are integers, so halving and percentages on them round down.
    /// </summary>
    public int healthCurrent;
    public int energyMax;
    public int energyCurrent;
    public int foodMax;
    public int foodCurrent;
    public int waterMax;
    private int hpCheck;
    public int Damage;

    public Image barHealth;
    public Image barEnergy;
    public Image barFood;
    public Image barWater;

    public Text counterLEVEL;

    /// <summary>
    /// Trigger probes whose colobj and coltag decide eating, questing and which animal a hit lands
    /// on.
    /// </summary>
    public PlayerTriggerCollider PTC;
    public PlayerTriggerCollider PTCBack;

    public GameObject btnFood;

    public Animation anim;
    /// <summary>
    /// Clip selector: 0 idle, 1 run, 2 walk, 3 eat, 4 attack, 5 walk clip for turning or backing, 6
    /// back attack, 7 jump, 10 the clip named NONE, 12 death.
    /// </summary>
    public int animstate;

    public Text TEXTMISS;
    public Text TEXTINFO;

    private Vector3 trforlocalscale;

    private GameManager gm;

    private float maxspeed;

    private float eattimer;
    /// <summary>
    /// Eating timer; while nonzero it blocks movement, attacks and the turn animation.
    /// </summary>
    private float eatf;

    private float attacktimer;
    /// <summary>
    /// Front and back attack timers, in seconds.
    /// </summary>
    private float attackf;
    private float attackfBack;

    /// <summary>
    /// Seconds since the last energy change in UpdateMovement.
    /// </summary>
    private float tenergy;

    private bool swimbool;

    /// <summary>
    /// Timers for food decay (t) and for the trForward flatten (trft).
    /// </summary>
    private float t;
    private float trft;
    private float oot;

    private float jumpf;
    public float jumptimer;
    public bool inair;
    public Transform trJump;
    public float jumpSpeed;

    public fadeStats inHp;
    public fadeStats ibEn;
    public fadeStats inFd;
    public fadeStats inWt;

    /// <summary>
    /// Every object tagged Animal at Awake, read by Radar; destroyed entries compare equal to null
    /// afterwards.
    /// </summary>
    public GameObject[] animals;

    public Button btnHeal;
    public Button btnSwipe;
    public Button btnBeckAttack;

    /// <summary>
    /// Respawn position and rotation used by death().
    /// </summary>
    public Transform stPos;

    public GBNHZshow lanridor;

    public int[] currentEnemies = new int[5];
    public int[] currentBigEnemies = new int[5];
    [HideInInspector]
    public int currentWofs;
    [HideInInspector]
    public int currentEat;
    [HideInInspector]
    public int currentLevel;
    public int[] currentItems = new int[7];
    public bool[] currentBigItems = new bool[6];
    public int currentHair;
    public int currentBear;
    public int currentColor;
    public int currentHorse;
    public int currentChild;
    public int currentFox;
    public int currentStag;
    private Vector3 vel;
    private bool isJump;

    /// <summary>
    /// Idle clip names that AnimUpdate picks from at random.
    /// </summary>
    public string[] stayAnims;

    /// <summary>
    /// Full-screen fade whose Image is shown at death and hidden at the end of death().
    /// </summary>
    public GameObject FadeDeath;

    private float XPforRun;

    private int txt;

    private bool ColliderCheck;
    private bool EatfCheck;
    private bool DestroyCheck;

    public Sprite takeQ;
    public Sprite giveQ;

    private Rigidbody rbpl;
}
