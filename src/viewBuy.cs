/*
 * Sells a texture, chosen by id, and a color for the horseView material. Start sets the sprite for
 * id and, if PlayerPrefs holds that texture's purchase key, hides the coin marker and marks the
 * texture bought. buyTexture and buyColor spend gm.playerInfo.xpCurrency and bump counters on the
 * GameManager's PlayerController. resetColor copies the material color back into both pickers.
 */
using UnityEngine;
using UnityEngine.UI;
using uCPf;

public class viewBuy : MonoBehaviour {
	public Sprite[] spArray;
	public Texture[] textureArray;
	public Material horseView;
	public PlayerController pc;
	public int[] textureCount;
	public bool[] bought;
	public int id;
	public Image colorPicker;
	public int colorCount;
	public GameManager gm;
	public ColorPicker cP;
	public GameObject MyCoin;
	// Use this for initialization
	void Start () {
		pc = GameObject.Find("GameManager").GetComponent<PlayerController>();
		GetComponent<Image>().sprite=spArray[id];
		// The key is the prefix plus id, so id 2 gives CustomSkinCoin2, the same key buyTexture
		// writes after a purchase.
		if(PlayerPrefs.HasKey("CustomSkinCoin"+id))
		{
			MyCoin.SetActive(false);
			bought[id]=true;
		}
	}
	void Awake(){
	}
	// Update is called once per frame
	void Update () {
	}

	public void buyTexture()
	{
		Debug.Log("Texture");
		if(bought[id]==false)
		{
			// The test uses >=, so having exactly the price is enough: 100 currency against a
			// price of 100 buys the texture and leaves 0.
			if(gm.playerInfo.xpCurrency>=textureCount[id])
			{
				gm.playerInfo.xpCurrency-=textureCount[id];
				horseView.mainTexture = textureArray[id];
				bought[id]=true;
				MyCoin.SetActive(false);
				PlayerPrefs.SetInt("CustomSkinCoin"+id,1);
				gm.GetComponent<PlayerController>().currentHair++;
			}
		}
		//if it's bought already, set the texture directly
		else
		{
			horseView.mainTexture = textureArray[id];
			Debug.Log(horseView);
			Debug.Log(horseView.mainTexture);
		}

	}


	public void buyColor()
	{
		// A charge only happens when the picker holds a color different from the current one.
		if((colorPicker.color != horseView.color)&&gm.playerInfo.xpCurrency>=colorCount)
		{
			gm.playerInfo.xpCurrency-=colorCount;
			horseView.color= colorPicker.color;
			gm.GetComponent<PlayerController>().currentColor++;
			PlayerPrefs.SetFloat("CR",horseView.color.r);
			PlayerPrefs.SetFloat("CG",horseView.color.g);
			PlayerPrefs.SetFloat("CB",horseView.color.b);
			PlayerPrefs.SetFloat("CA",horseView.color.a);
		}
		//if color not yours, check if enough money, subtract money, change color.
	}
	public void resetColor()
	{
		if(colorPicker.color != horseView.color)
		{
		colorPicker.color = horseView.color;
		cP.color=horseView.color;
		}
	}

}
