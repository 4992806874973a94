using UnityEngine;

/// <summary>
/// When the bus trigger touches this object, its local rotation is set to a fixed angle chosen by
/// its own tag.
/// </summary>
public class rotateOther : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Only "Player" and "Player1" tags react; other tags are left as they are. The angle is
    /// absolute, so repeated hits don't add up.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Bus_Cube")
        {
            if(gameObject.tag == "Player")
            {
                gameObject.transform.localRotation = Quaternion.Euler(0, 90, 0);
            }
            else if(gameObject.tag == "Player1")
            {
                gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            
        }
    }
}
