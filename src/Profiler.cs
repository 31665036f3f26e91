using UnityEngine;

/// <summary>
/// Component with no members, so attaching it adds no behaviour.
/// </summary>
public class Profiler : MonoBehaviour
{
}
