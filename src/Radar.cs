/*
 * Draws a minimap that turns with the player's yaw and places each marker at the target's offset
 * from the player, using world x and z directly as local x and y. Each frame it hides every animal
 * marker, then gives each GameManager quest giver in range one of three markers by state: yellow
 * take for state 1, yellow give for state 3, gray otherwise. Animals from PlayerController.animals
 * are shown red when agressive, yellow when not, and green without a BotController.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
	public GameObject[] gr;

	public GameObject[] takequest;

	public GameObject[] givequest;

	public GameObject[] inactivve;

	private const float MAXR = 150f;

	private Transform pltr;

	private PlayerController plc;

	private Color calpha;

	private float x;

	private float y;

	private float a;

	private void Awake()
	{
		this.calpha = new Color(1f, 1f, 1f, 0f);
		this.pltr = GameObject.Find("Player").transform;
		// PlayerController is looked up on the GameManager object, not on Player.
		this.plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
	}

	private void Update()
	{
		this.a = this.pltr.transform.rotation.eulerAngles.y;
		base.transform.rotation = Quaternion.Euler(0f, 0f, this.a);
		// Animal markers start hidden each frame and are shown again below only for animals in
		// range.
		for (int i = 0; i < this.gr.Length; i++)
		{
			this.gr[i].GetComponent<Image>().color = this.calpha;
		}
		// takequest, givequest and inactivve are indexed by giver, so each must be at least as
		// long as questGivers.
		for (int j = 0; j < GameManager.Instance.questGivers.Length; j++)
		{
			Vector3 toGiver = GameManager.Instance.questGivers[j].transform.position - this.pltr.position;
			// Comparing squared distance avoids a square root; 4950 corresponds to a range of
			// about 70.4 units.
			if (toGiver.sqrMagnitude < 4950f)
			{
				if (GameManager.Instance.questGivers[j].GetComponent<questgiver>().state == 1)
				{
					this.takequest[j].GetComponent<Image>().color = Color.yellow;
					this.takequest[j].transform.localPosition = new Vector3(toGiver.x, toGiver.z, 0f);
					this.givequest[j].GetComponent<Image>().color = this.calpha;
					this.inactivve[j].GetComponent<Image>().color = this.calpha;
				}
				else if (GameManager.Instance.questGivers[j].GetComponent<questgiver>().state == 3)
				{
					this.takequest[j].GetComponent<Image>().color = this.calpha;
					this.givequest[j].transform.localPosition = new Vector3(toGiver.x, toGiver.z, 0f);
					this.givequest[j].GetComponent<Image>().color = Color.yellow;
					this.inactivve[j].GetComponent<Image>().color = this.calpha;
				}
				else
				{
					this.takequest[j].GetComponent<Image>().color = this.calpha;
					this.inactivve[j].transform.localPosition = new Vector3(toGiver.x, toGiver.z, 0f);
					this.givequest[j].GetComponent<Image>().color = this.calpha;
					this.inactivve[j].GetComponent<Image>().color = Color.gray;
				}
			}
			else
			{
				this.takequest[j].GetComponent<Image>().color = this.calpha;
				this.inactivve[j].GetComponent<Image>().color = this.calpha;
				this.givequest[j].GetComponent<Image>().color = this.calpha;
			}
		}
		for (int k = 0; k < this.plc.animals.Length; k++)
		{
			// Null entries are animals destroyed since Awake and are skipped, leaving their marker
			// hidden; animals beyond the length of gr get no marker.
			if (this.plc.animals[k] != null && k < this.plc.animals.Length && k < this.gr.Length)
			{
				Vector3 toAnimal = this.plc.animals[k].transform.position - this.pltr.position;
				if (toAnimal.sqrMagnitude < 4950f)
				{
					if (this.plc.animals[k].GetComponent<BotController>() != null)
					{
						if (this.plc.animals[k].GetComponent<BotController>().agressive)
						{
							this.gr[k].GetComponent<Image>().color = Color.red;
						}
						else
						{
							this.gr[k].GetComponent<Image>().color = Color.yellow;
						}
					}
					else
					{
						this.gr[k].GetComponent<Image>().color = Color.green;
					}
				}
				else
				{
					this.gr[k].GetComponent<Image>().color = this.calpha;
				}
				this.a = this.pltr.transform.rotation.eulerAngles.y;
				this.gr[k].transform.localPosition = new Vector3(toAnimal.x, toAnimal.z, 0f);
			}
		}
	}
}
