/*
 * Empty tag component; LocalPlayer deactivates objects carrying it once their food tile is
 * collected.
 */
using UnityEngine;

public class FoodMarker : MonoBehaviour {
}
