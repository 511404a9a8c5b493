using UnityEngine;

/// <summary>
/// Points at a player rig's body (pPosition) and its model (playerModel), for the scripts that
/// follow or send a player's place.
/// </summary>
public class PlayerPosicao : MonoBehaviour {

	public Transform pPosition;
	public Transform playerModel;
}
