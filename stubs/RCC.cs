// Stand-in for the RCC car-controller asset: only the members the scripts in src/ call.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
    /// <summary>The control mode last given, kept so it can be read.</summary>
    public int mode;

    public void ChangeController(int index)
    {
        mode = index;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
