/*
 * Scales the object uniformly so its bounds width becomes XMaxSize percent of Screen.width. It
 * runs once in Awake, and every FixedUpdate unless calulateStartOnly is set; with scaleDownOnly,
 * narrower objects are left alone.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour
{
    public bool scaleDownOnly;
    public bool calulateStartOnly;

#pragma warning disable 0108
	public float XMaxSize = 10.0f;
    private void Awake()
    {
        Calculate();
    }

    void FixedUpdate()
    {
        if (!calulateStartOnly)
            Calculate();
    }

    public void Calculate()
    {
        Rect bounds = PreviewScreenUtil.getObjectBounds(gameObject);
        float newWidth = (Screen.width / 100.0f) * XMaxSize;
        if (bounds.width < newWidth && scaleDownOnly == true)
        {
            return;
        }
        float newScale = (newWidth / bounds.width);
        transform.localScale = transform.localScale * newScale;
    }
}
