using UnityEngine;

/// <summary>
/// Awake, Start and Update are all empty, so attaching this adds no behaviour.
/// </summary>
public class MaskStartActive : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
