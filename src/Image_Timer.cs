/*
 * Runs a fuel gauge on Fuel_Filler: each frame drains it while timebar is false, and reaching
 * empty reports failure to LevelManage and stops the drain. Fuel_filler refills it one step per
 * call, and when full frees the car and resumes draining.
 */
using UnityEngine;
using UnityEngine.UI;

public class Image_Timer : MonoBehaviour
{
    public Image Time_Image;
    public Image Fuel_Filler;
    public Animation TimeAnim;
    public Animation FuelAnim;
    LevelManage lm;
    public bool timebar;
    public static bool obj = false;
    GameObject colli;

    void Start()
    {
        lm = FindObjectOfType<LevelManage>();

        Time_Image = Time_Image.GetComponent<Image>();
        Fuel_Filler = Fuel_Filler.GetComponent<Image>();

        timebar = false;
        obj = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(timebar == false)
        {
            Fuel_empty();
        }
    }
    public void Refill_Collider_False(GameObject col)
    {
        colli = col;
    }
    public void Fuel_filler(GameObject Car)
    {
        Fuel_Filler.fillAmount += 0.001f ;
        if (Fuel_Filler.fillAmount == 1)
        {
            // colli must already have been set by Refill_Collider_False.
            colli.SetActive(false);
            Car.GetComponent<Rigidbody>().isKinematic = false;
            timebar = false;
        }
    }
    public void Fuel_empty()
    {
        // Drain is per frame, not per second: at 60 frames per second a full gauge empties in
        // 20000 frames, about 333 seconds. Image.fillAmount is clamped to 0..1, so the exact test
        // against 0 can be met.
        Fuel_Filler.fillAmount -= 0.00005f;
        if (Fuel_Filler.fillAmount == 0)
        {
            lm.LevelField();
            timebar = true;
        }
    }
}
