using UnityEngine;

/// <summary>
/// Sits on the "GameManager" object in the game scene and handles the death of a herd horse.
/// </summary>
public class AllayManager : MonoBehaviour
{
    /// <summary>
    /// One active horse tagged "ally" leaves the world and MyAlly drops by one; with no herd horse
    /// nothing happens.
    /// </summary>
    public void allyDies()
    {
        GameObject ally = GameObject.FindGameObjectWithTag("ally");
        if (ally != null)
        {
            Destroy(ally);
            GameManager.Instance.playerInfo.MyAlly--;
        }
    }
}
