using UnityEngine;

public class AnchorPoints : MonoBehaviour {
}
