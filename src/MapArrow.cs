/*
 * Rotates a minimap arrow Image, fetching its RectTransform once, caching it, and logging an error
 * if the object has none.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour
{
    private RectTransform _arrowRect;

    public RectTransform ArrowRect
    {
        get
        {
            if (!_arrowRect)
            {
                _arrowRect = GetComponent<RectTransform>();
                if (!_arrowRect)
                    Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
            }
            return _arrowRect;
        }
    }

    public void rotate(Quaternion quat)
    {
        // Sets world rotation, so any rotation of the parent map does not add to it.
        ArrowRect.rotation = quat;
    }
}
