using UnityEngine;

public class RoadConnector : MonoBehaviour
{
	public static float ROAD_OFFSET_UP_Y = 5.3f;
	public static float ROAD_OFFSET_DOWN_Y = -5.3f;
}
