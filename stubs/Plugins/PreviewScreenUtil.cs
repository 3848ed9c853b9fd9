// Stand-in for the screen preview plug-in: an object's renderer bounds on screen, in pixels.
using UnityEngine;

public static class PreviewScreenUtil
{
    public static Rect getObjectBounds(GameObject go)
    {
        Bounds bounds = go.GetComponent<Renderer>().bounds;
        Vector3 min = Camera.main.WorldToScreenPoint(bounds.min);
        Vector3 max = Camera.main.WorldToScreenPoint(bounds.max);
        return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }
}
