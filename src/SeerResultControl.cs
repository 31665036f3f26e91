using UnityEngine;

public class SeerResultControl : ResultControl
{
}
