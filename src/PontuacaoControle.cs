using UnityEngine;

/// <summary>
/// The map's round keeper.
/// </summary>
public class PontuacaoControle : MonoBehaviour {

	public static bool gameover;
}
