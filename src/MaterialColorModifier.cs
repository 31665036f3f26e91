using UnityEngine;

/// <summary>
/// This component has no members.
/// </summary>
public class MaterialColorModifier : MonoBehaviour
{
}
