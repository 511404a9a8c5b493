using UnityEngine;

/// <summary>
/// The map's round keeper: it publishes the map's points goal and time, counts the round's time,
/// declares player 1 the winner at the goal and, in single player, ends the round once gameover
/// is set.
/// </summary>
public class PontuacaoControle : MonoBehaviour {

	public static bool gameover;

	public int pontosMapa;
	public float tempoMapa;

	private bool encerrado;

	void Start () {
		gameover = false;
		Estatico.pontosMapa = pontosMapa;
		Estatico.tempoMapa = tempoMapa;
		Estatico.tempo = 0f;
	}

	void Update () {
		if (!Estatico.pausado && !gameover)
		{
			Estatico.tempo += 1 * Time.deltaTime;
		}
		if (!gameover && Estatico.jogador == 1 && Estatico.pontos >= Estatico.pontosMapa)
		{
			Estatico.vencedor = true;
			gameover = true;
			if (Estatico.multiplayer)
			{
				GoogleNetwork.NetworkManager.singleton.SendNetworkMessage("GameOver;" + Estatico.vencedor);
			}
		}
		// In multiplayer the other player's answer ends the round (MP_Mundo).
		if (gameover && !Estatico.multiplayer && !encerrado)
		{
			encerrado = true;
			Estatico.gameOver();
		}
	}
}
