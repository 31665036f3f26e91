/*
 * Marker component: LayPattern finds sorters by name and uses their children as obstacle
 * templates.
 */
using UnityEngine;

public class ObstacleSorter : MonoBehaviour
{
}
