/*
 * GetIsInTunnel always returns false, so callers never see the player as inside a tunnel.
 */
using UnityEngine;

public class TunnelSideGameManager : MonoBehaviour
{
	public bool GetIsInTunnel()
	{
		return false;
	}
}
