/*
 * Tracks one active mission at a time. GetMission picks a random target and reward, other code
 * raises objectCurrent or killCurrent, Update shows progress and detects completion, and
 * SetMission pays the reward into the GameManager on the same object and clears the mission. A
 * myMisId of 0 means no mission; id 3 sets no target, so Update never completes it.
 */
using UnityEngine.UI;
using UnityEngine;

public class MissionManager : MonoBehaviour
{

    [Header("MISSION INFO__")]
    public int myMisId;
    public int objectMax;
    public int objectCurrent;
    public int killMax;
    public int killCurrent;
    /// <summary>
    /// Reward paid on completion; GetMission sets it from the rolled target.
    /// </summary>
    public int misCount;
    [Header("MISSION TEXT__")]
    public Text misText;
    public Text misProgress;
    public Text misCountText;
    /// <summary>
    /// SetMission reads this latch and does nothing while it is false.
    /// </summary>
    bool misComplete;
    [Header("MISSION ELEMENTS__")]
    public GameObject misWindow;
    public GameObject misBtn;

    void Start()
    {
        misText.text = "Mission doesn't exist";
        misProgress.text = "?/?";
        misCountText.text = "0";

    }

    void Update()
    {
        // Mission 1 counts collected objects, mission 2 counts defeats; completion fires once
        // because misComplete latches until SetMission clears it.
        if (myMisId == 1)
        {
            if (misComplete == false)
            {
                misProgress.text = objectCurrent.ToString() + "/" + objectMax.ToString();
                if (objectCurrent >= objectMax)
                {
                    misComplete = true;
                    SetMission();
                }
            }
        }
        if (myMisId == 2)
        {
            if (misComplete == false)
            {
                misProgress.text = killCurrent.ToString() + "/" + killMax.ToString();
                if (killCurrent >= killMax)
                {
                    misComplete = true;
                    SetMission();
                }
            }
        }
    }
    public void SetMission()
    {
        if (misComplete)
        {
            if (myMisId == 1)
            {
                objectCurrent = 0;
                objectMax = 0;
            }
            else if (myMisId == 2)
            {
                killCurrent = 0;
                killMax = 0;
            }
            else if (myMisId == 3)
            {

            }
            // XP and spendable currency both grow by the same reward amount.
            GetComponent<GameManager>().playerInfo.XP += misCount;
            GetComponent<GameManager>().playerInfo.xpCurrency += misCount;
            misText.text = "No task";
            misProgress.text = "?/?";
            misCountText.text = "0";
            // Returning to id 0 makes Update stop checking until the next GetMission.
            myMisId = 0;
            misComplete = false;
        }

    }
    public void GetMission(int id, string animalName)
    {
        // Expects an object named "GameManager" with a PlayerController in the scene.
        GameObject.Find("GameManager").GetComponent<PlayerController>().SoundPlay("soundMissionActive");
        myMisId = id;
        if (myMisId != 0)
        {
            if (myMisId == 1)
            {
                // Integer Random.Range excludes the upper bound, so the target is 5 to 10; e.g. 7
                // objects pays 700.
                objectMax = Random.Range(5, 11);
                misCount = objectMax * 100;
                misText.text = "Collected " + objectMax.ToString() + " objects";
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 2)
            {
                // Targets run from 1 to 5 defeats at 125 each; e.g. 3 defeats pays 375.
                killMax = Random.Range(1, 6);
                misCount = killMax * 125;
                misText.text = "Defent " + killMax.ToString() + " " + animalName;
                misCountText.text = misCount.ToString();
            }
            else if (myMisId == 3)
            {

            }

        }
        else
        {
            // An id of 0 clears both counters and leaves the mission texts as they were.
            killCurrent = 0;
            objectCurrent = 0;

        }

    }


}
