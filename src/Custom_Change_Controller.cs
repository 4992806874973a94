/*
 * Cycles the mobile driving controls through a fixed order each time ChangeControl is called. It
 * keeps its own position in index and passes it to the RCC_MobileButtons found at Start, and every
 * call toggles the button GameObjects to match the new index.
 */
using UnityEngine;

public class Custom_Change_Controller : MonoBehaviour
{
    private RCC_MobileButtons mobileButtons;
    public GameObject SteeringButton;
    public GameObject LeftRightButton;
    public GameObject MobileTiltButton;
    public GameObject SteeringWheel;
    public GameObject LeftMove;
    public GameObject RightMove;
    int index;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the first RCC_MobileButtons in the loaded scenes; one must exist, since
        // ChangeController is called on it at once.
        mobileButtons = FindObjectOfType<RCC_MobileButtons>();
        index = 0;
        mobileButtons.ChangeController(index);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeControl()
    {   
        // index is brought back into 0..2 before use, so the increment below leaves it between 1
        // and 3.
        if(index < 0 || index > 2)
        {
            index = 0;
        }
        
        // The post-increment passes the old value, then index moves on by one. Example: index 0
        // sends 0 and becomes 1, and the index == 1 block then shows SteeringButton and sends 1.
        mobileButtons.ChangeController(index ++);
        
        if (index == 0)
        {
            
            SteeringButton.SetActive(false);
            LeftRightButton.SetActive(true);
            MobileTiltButton.SetActive(false);
            mobileButtons.ChangeController(index);
        }
       
        if (index == 1)
        {
            SteeringButton.SetActive(true);
            LeftRightButton.SetActive(false);
            MobileTiltButton.SetActive(false);
            mobileButtons.ChangeController(index);
            
        }
        if(index == 2)
        {
            SteeringButton.SetActive(false);
            LeftRightButton.SetActive(true);
            MobileTiltButton.SetActive(false);
            mobileButtons.ChangeController(index);
        }
        if(index == 3)
        {
            // Reaching 3 wraps index to 0, so the next call starts the cycle again; this step
            // shows the tilt layout and sends controller 0.
            index = 0;
            LeftMove.SetActive(true);
            RightMove.SetActive(true);
            LeftRightButton.SetActive(false);
            MobileTiltButton.SetActive(true);
            mobileButtons.ChangeController(index);
            print(index);
        }
        
    }
}
