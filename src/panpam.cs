using UnityEngine;

/// <summary>
/// Keeps the horse moving by starting a random clip whenever none of the four listed idles is
/// playing.
/// </summary>
public class panpam : MonoBehaviour {

    Animation anim;
    public string[] nameAnim; //Размер - количество анимаций
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!anim.IsPlaying("idle0") && !anim.IsPlaying("brrrr") && !anim.IsPlaying("kopito") && !anim.IsPlaying("idle"))
        {
            // Random.Range with ints excludes the upper bound, so every index is valid; an empty
            // nameAnim throws here.
            anim.CrossFade(nameAnim[Random.Range(0, nameAnim.Length)]);
        }
        
    }
}
