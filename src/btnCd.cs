/*
 * Cooldown overlay on a skill button. SetTimer starts a countdown, and Update shows the remaining
 * fraction on this Image. The parent Button stays disabled until the countdown ends and the player
 * has at least the required energy.
 */
using UnityEngine;
using UnityEngine.UI;
public class btnCd : MonoBehaviour
{
    public float timer;
    public float startTimer;
    public int water;
    public int energy;
    public PlayerController pl;
    
    /// <summary>
    /// Scales each cooldown; e.g. SetTimer(10) with 0.8 gives 8 seconds.
    /// </summary>
    public float CD_multiplier = 1f;

	void Start()
    {
        pl = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }


    void Update()
    {
        if (timer > 0)
        {
            GetComponent<Image>().enabled = true;
            timer -= Time.deltaTime;
            transform.parent.GetComponent<Button>().interactable = false;
        }
        else
        {
            if (pl.energyCurrent >= energy)
            transform.parent.GetComponent<Button>().interactable = true;
            else
            transform.parent.GetComponent<Button>().interactable = false;
        }

        // The fill runs from 1 at SetTimer down to 0 as the timer ends.
        GetComponent<Image>().fillAmount = timer / startTimer;
    }


    public void SetTimer(int xTime)
    {
        startTimer = xTime*CD_multiplier;
        timer = startTimer;
    }




}
