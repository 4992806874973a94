using UnityEngine;

/// <summary>
/// Plays the walk animation on this object's Animator from the first frame.
/// </summary>
public class childWalk : MonoBehaviour
{
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        // The "ToWalk" name must match a bool parameter in the Animator controller. A speed of 0.7
        // plays every clip at 70% of normal rate.
        anim.SetBool("ToWalk", true);
        anim.speed = 0.7f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
