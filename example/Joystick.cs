// The on-screen joystick's part: it hands the held position to GameManager.SetJoy every frame, as
// the game's joystick control does. The shell's `joy X Y` sets the held position.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public static Vector2 held;

    void Update()
    {
        GameManager.Instance.SetJoy(held);
    }
}
