/*
 * Lets the player recruit horses tagged neutral and breed with horses tagged ally when they enter
 * its trigger. OnTriggerEnter checks the GameManager's playerInfo counts and either stores the
 * horse and shows a button or spawns a notice canvas. OnTriggerExit clears the stored horse and
 * hides both buttons. GetOverHere acts on whichever horse is stored, then switches the trigger off
 * until Update's timer runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class neutralToAlly : MonoBehaviour
{
    public GameObject btnGetAlly, btnGetChild;
    /// <summary>
    /// At most one of ally and allyLover is non-null at a time, because setting either clears the
    /// other, and GetOverHere checks ally first.
    /// </summary>
    private GameObject ally, allyLover;
    /// <summary>
    /// Seconds left before the trigger collider is switched back on; GetOverHere sets it to 0.3 and
    /// Update counts it down.
    /// </summary>
    private float timer;
    private GameObject misObj;
    public GameObject plGm;
    public GameObject hChild;
    public FadeRed fadeToSex;
    public GameObject textLvl;
    public GameObject allyConvas;
    void Start()
    {
    }
    void Update()
    {
        // The collider stays off during the countdown and is turned on once the countdown ends, so
        // Unity reports still-overlapping colliders to OnTriggerEnter again and the horse just
        // made an ally is checked under its new tag.
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            GetComponent<SphereCollider>().enabled = false;
        }
        else if (!GetComponent<SphereCollider>().enabled)
        {
            GetComponent<SphereCollider>().enabled = true;
        }
    }
   
    void OnTriggerEnter(Collider coll)
    {
        
        if (coll.CompareTag("neutral"))
        {
            // Recruiting needs at least one allyAmount; the horse is only remembered here and is
            // converted when GetOverHere runs.
            if (plGm.GetComponent<GameManager>().playerInfo.allyAmount >= 1)
            {
                misObj = null;
                allyLover = null;
                ally = coll.gameObject;
                btnGetAlly.SetActive(true);
            }
            else
            {
                // These ranges skip PLEVEL values of exactly 5, 15, 25, 30 and 35, and every value
                // from 50 up; at those levels the text keeps its earlier value when the canvas
                // appears.
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 5)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new horse";
                }
                if ((plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 15) && (plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 5))
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new horse";
                }
                if ((plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 25) && (plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 15))
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new horse";
                }
                if ((plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 30) && (plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 25))
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new horse";
                }
                if ((plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 35) && (plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 30))
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new horse";
                }
                if ((plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 50) && (plGm.GetComponent<GameManager>().playerInfo.PLEVEL > 35))
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new horse";
                }
                Instantiate(allyConvas);
            }
        }
        if (coll.CompareTag("ally"))
        {
            if (plGm.GetComponent<GameManager>().playerInfo.childAmount >= 1)
            {
                ally = null;
                misObj = null;
                // An ally whose iFuckedWithYou is already set is ignored, so each ally can be bred
                // with once.
                if (!coll.gameObject.GetComponent<allyScript>().iFuckedWithYou)
                {
                    allyLover = coll.gameObject;
                    btnGetChild.SetActive(true);
                }
            }
            else
            {
                if (!coll.GetComponent<allyScript>().iFuckedWithYou)
                {
                    // The notice text is set only when PLEVEL is not a multiple of 3; level 7
                    // leaves remainder 1 and sets it, while level 9 keeps the old text.
                    if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL % 3 > 0)
                    {
                        textLvl.GetComponent<Text>().text = "Get higher level to breed";
                    }
                    Instantiate(allyConvas);
                }
            }
           
        }
        
    }
    void OnTriggerExit(Collider coll)
    {
        // Leaving either kind of horse clears every stored target and hides both buttons, so
        // GetOverHere does nothing until another horse enters.
        if(coll.CompareTag("neutral"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
            btnGetChild.SetActive(false);
        }
        if (coll.CompareTag("ally"))
        {
            ally = null;
            misObj = null;
            allyLover = null;
            btnGetAlly.SetActive(false);
            btnGetChild.SetActive(false);
        }
    }
    public void GetOverHere()
    {
        // The recruited horse gets its sphere collider, the ally tag and isAlly, while MyAlly
        // rises and allyAmount falls by one.
        if(ally!=null)
        {
            if (plGm.GetComponent<GameManager>().playerInfo.allyAmount >= 1)
            {
                plGm.GetComponent<PlayerController>().currentHorse++;
                GetComponent<SphereCollider>().enabled = false;
                btnGetAlly.SetActive(false);
                btnGetChild.SetActive(false);
                timer = 0.3f;
                ally.GetComponent<SphereCollider>().enabled = true;
                ally.tag = "ally";
                ally.GetComponent<allyScript>().isAlly = true;
                plGm.GetComponent<GameManager>().playerInfo.MyAlly++;
                plGm.GetComponent<GameManager>().playerInfo.allyAmount--;
                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player and another horse are good friends now");
            }
           
        }
        else if(allyLover!=null)
        {
            if (!allyLover.GetComponent<allyScript>().iFuckedWithYou)
            {
                if (plGm.GetComponent<GameManager>().playerInfo.childAmount >= 1)
                {
                    plGm.GetComponent<PlayerController>().currentChild++;
                    plGm.GetComponent<GameManager>().playerInfo.MyChildren++;
                    fadeToSex.GetComponent<Image>().enabled = true;
                    StartCoroutine(fade());
                    fadeToSex.StartFade();
                    allyLover.GetComponent<allyScript>().iFuckedWithYou = true;
                    hChild.GetComponent<allyScript>().iAmYourChild = true;
                    hChild.GetComponent<allyScript>().isAlly = true;
                    GetComponent<SphereCollider>().enabled = false;
                    btnGetAlly.SetActive(false);
                    btnGetChild.SetActive(false);
                    timer = 0.3f;
                    // hChild gets the ally setup only around the Instantiate call, so the spawned
                    // copy has the ally tag, the larger capsule and an enabled sphere collider;
                    // the following lines restore hChild's neutral settings for the next use.
                    hChild.GetComponent<SphereCollider>().enabled = true;
                    hChild.GetComponent<CapsuleCollider>().radius = 1.4f;
                    hChild.GetComponent<CapsuleCollider>().center = new Vector3(0, 1.7f, 0.27f);
                    hChild.tag = "ally";
                    // The child spawns 2 units along x and z from allyLover, at its height and
                    // with its rotation; a lover at (10, 0, 5) gives (12, 0, 7).
                    Instantiate(hChild, new Vector3(allyLover.transform.position.x + 2.0f, allyLover.transform.position.y, allyLover.transform.position.z + 2.0f), allyLover.transform.rotation);
                    hChild.GetComponent<allyScript>().iAmYourChild = false;
                    hChild.GetComponent<SphereCollider>().enabled = false;
                    hChild.GetComponent<allyScript>().isAlly = false;
                    hChild.GetComponent<CapsuleCollider>().radius = 0.8f;
                    hChild.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.86f, 0.27f);
                    hChild.tag = "neutral";
                    plGm.GetComponent<GameManager>().playerInfo.childAmount--;
                    FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player get a new child");
                }

               
            }
        }
    }
    /// <summary>
    /// Waits two seconds, then hides the fade image that GetOverHere turned on.
    /// </summary>
    IEnumerator fade()
    {
        yield return new WaitForSeconds(2);
        fadeToSex.GetComponent<Image>().enabled = false;
    }


}
