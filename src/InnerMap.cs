/*
 * Gives minimap code a radius for the inner map Image, caching its RectTransform on first use.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class InnerMap : MonoBehaviour
{
    private RectTransform _innerMapRect;

    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect)
                _innerMapRect = GetComponent<RectTransform>();

            return _innerMapRect;
        }
    }

    public float getMapRadius()
    {
        var corners = new Vector3[4];
        InnerMapRect.GetLocalCorners(corners);

        float dist;
        // Corner 0 is bottom-left, so its smaller absolute coordinate is the distance from the
        // pivot to the nearer edge. Example: a 200 by 100 rect with a centered pivot has corner
        // (-100, -50), giving 50.
        if (Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y))
            dist = Mathf.Abs(corners[0].x);
        else
            dist = Mathf.Abs(corners[0].y);

        return dist;
    }

}
