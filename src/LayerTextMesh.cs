/*
 * Copies the serialized sorting layer name and order onto this object's Renderer once at Start,
 * and does nothing when no Renderer is attached.
 */
using UnityEngine;

public class LayerTextMesh : MonoBehaviour
{

    [SerializeField]
    private int sortLayer = 0;
    [SerializeField]
    private string layerName = "Default";

    // Use this for initialization
    void Start()
    {
        Renderer renderer = gameObject.GetComponent<Renderer>();

        if (renderer != null)
        {
            renderer.sortingLayerName = string.Empty + layerName;
            renderer.sortingOrder = sortLayer;
        }
    }
}
