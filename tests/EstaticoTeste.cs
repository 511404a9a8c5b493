/*
 * Checks that a won round as player 1 adds its 40 points to the saved 100 and lifts the saved
 * record from 30 to 40.
 */
using UnityEngine;
using Xunit;

public class EstaticoTeste
{
	public EstaticoTeste() { Auxiliar.Limpar(); }

	[Fact]
	public void VitoriaSomaPontosERecorde()
	{
		PlayerPrefs.SetInt("Pontuacao", 100);
		PlayerPrefs.SetInt("PontoRecorde", 30);
		Estatico.jogador = 1;
		Estatico.vencedor = true;
		Estatico.pontos = 40;

		Estatico.gameOver();

		Assert.Equal(140, PlayerPrefs.GetInt("Pontuacao"));
		Assert.Equal(40, PlayerPrefs.GetInt("PontoRecorde"));
		Assert.True(Estatico.novoRecorde);
	}
}
