/*
 * Plays two copies of the game against each other through one room: this process is driven by
 * typed commands through Partida, while OutroJogador runs a second process from its own command
 * list and exposes its screen text as Saida. Entrar and EntrarComoCao set up who hosts purely by
 * timing, since whichever side asks for 2 Players first becomes host. Partida1 builds on Entrar to
 * reach a running match on Mapa1. Each test then drives both sides and polls with Partida.Ate
 * until the expected screens, scenes or network states appear. Disposing the OutroJogador at the
 * end of each using block ends the other side.
 */
using GoogleNetwork;
using UnityEngine;
using Xunit;

/// <summary>2 Players between this process and a second process of the start, over the room stand-in.</summary>
public class DoisJogadoresTeste
{
	/// <summary>
	/// The host's lobby label, which only the hosting side is expected to show.
	/// </summary>
	private const string Dono = "[Label] BODDY";

	/// <summary>This side asks first and hosts; the other joins as the dog and says Ok.</summary>
	private static OutroJogador Entrar()
	{
		// A new room is opened before either side asks, so earlier tests' players cannot join this
		// one.
		OutroJogador.NovaSala();
		// This side clicks 2 Players at 8 s and the other side at 8.5 s, so this side asks first
		// and becomes host with server id p1.
		Partida.Jogar("wait 8", "click 2 Players");
		// The other side then waits 1.5 s and clicks Ok, which is the joining dog's confirmation.
		var outro = new OutroJogador("wait 8.5", "click 2 Players", "wait 1.5", "click Ok");
		// The returned bool is asserted, so a room that never connects fails here instead of in a
		// later step.
		Assert.True(Partida.Ate(() => Estatico.conectado, 30f));
		return outro;
	}

	/// <summary>Lobby to match: map 1 picked here, Start sent, both in Mapa1 and playing.</summary>
	private static OutroJogador Partida1()
	{
		OutroJogador outro = Entrar();
		Partida.Mais("click Select", "click 1", "wait 0.03");
		// Dropping the connection flag for one step checks that the Start button turns itself off
		// while unconnected; the flag is restored right after, so the match can still begin.
		Estatico.conectado = false;
		Partida.Mais("wait 0.03");
		Assert.Contains("[Button 1] Start (off)", Partida.Tela());
		Estatico.conectado = true;
		// Start is only clicked after the dog's screen shows both its Ok button and the waiting
		// text, so the host never starts before the dog has joined.
		Assert.True(Partida.Ate(() => outro.Saida.Contains("[Button 1] Ok"), 20f));
		Assert.True(Partida.Ate(() => outro.Saida.Contains("Connected, waiting the Raccoon"), 20f));
		Partida.Mais("click Start");
		Assert.True(Partida.Ate(() => Engine.ActiveSceneName == "Mapa1" && !Estatico.pausado, 20f));
		// The dog must show a score of 0 and end on the Mapa1 header with only its MENU button,
		// which means the match screen has fully replaced the lobby there too.
		Assert.True(Partida.Ate(() => outro.Saida.Contains("[Label] 0") && outro.Saida.TrimEnd().EndsWith("== Mapa1 ==\n  [Button 1] MENU"), 20f));
		return outro;
	}

	[Fact]
	public void DoisJogadoresDonoEhGuaxinimOutroEhCaoEVoltarSaiDaSala()
	{
		// The using block disposes the other process even when an assertion fails.
		using (OutroJogador outro = Entrar())
		{
			Assert.True(NetworkManager.IsHost);
			Assert.Equal("p1", NetworkManager.ServerID);
			Assert.Equal(NetworkState.Connected, NetworkManager.GetNetworkState);
			Partida.Mais("wait 0.1");
			Assert.Contains(Dono, Partida.Tela());
			Assert.True(Partida.Ate(() => outro.Saida.Contains("Connected, waiting the Raccoon start the game..."), 20f));
			Assert.Contains("[Button 1] Ok", outro.Saida);

			// Back from the host's lobby must both return to menu index 0 and leave the room; the
			// network state turns Disconnected.
			Partida.Mais("click Back", "wait 0.1");
			Assert.Equal(0, Partida.Achar<MenuInicial>().menuIndex);
			Assert.False(GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
			Assert.Equal(NetworkState.Disconnected, NetworkManager.GetNetworkState);

			// After leaving, 1 Player must still load Mapa1 in single-player mode, so the
			// multiplayer flag has to be cleared on leaving.
			Partida.Mais("click 1 Player", "click Select", "click 1", "wait 0.2");
			Assert.Equal("Mapa1", Engine.ActiveSceneName);
			Assert.False(Estatico.multiplayer);
		}
	}

	/// <summary>The other start hosts and picks map 1; this side joins as the dog once it asked.</summary>
	private static OutroJogador EntrarComoCao(bool demo)
	{
		OutroJogador.NovaSala();
		// The other process clicks 2 Players at 8 s and so hosts; it then picks map 1 at about
		// 11.5 s and clicks Start at about 14.5 s.
		var dono = new OutroJogador("wait 8", "click 2 Players", "wait 3", "click Select", "wait 0.5", "click 1", "wait 3", "click Start");
		Partida.Jogar("wait 8");
		// The demo flag is set on this side before it joins, so the host learns of it from the
		// join.
		Partida.Achar<MenuInicial>().demoVersion = demo;
		// The host's screen must end on the plain menu header with Exit showing before this side
		// asks.
		Assert.True(Partida.Ate(() => dono.Saida.Contains("[Button 3] Exit") && dono.Saida.TrimEnd().EndsWith("== Menu =="), 30f));
		// The condition never holds and the result is ignored, so this only lets about a second of
		// play pass before this side asks.
		Partida.Ate(() => false, 1f);
		Partida.Mais("click 2 Players");
		// This side asks second and so joins the other side's room as the dog.
		Assert.True(Partida.Ate(() => Estatico.conectado, 20f));
		Partida.Mais("wait 0.1");
		Assert.Contains("[Button 1] Ok", Partida.Tela());
		return dono;
	}

	[Fact]
	public void CaoDemoFazODonoJogarOMapa1ComAviso()
	{
		using (OutroJogador dono = EntrarComoCao(true))
		{
			Partida.Mais("click Ok");
			Assert.True(Partida.Ate(() => Engine.ActiveSceneName == "Mapa1", 20f));
			// The joining side plays as player 2.
			Assert.Equal(2, Estatico.jogador);
			Assert.True(Partida.Ate(() => dono.Saida.Contains("You are play against a player with the Demo version"), 20f));
		}
	}

	[Fact]
	public void EscapeNaTelaDoCaoSaiDaSalaSemFecharOJogo()
	{
		using (OutroJogador dono = EntrarComoCao(false))
		{
			// Escape on the dog's waiting screen leaves the room and goes back to the main menu;
			// unlike Escape on the main menu, it must not show an interstitial.
			string saida = Partida.Mais("key Escape", "wait 0.1");
			Assert.Contains("[Button 2] 2 Players", Partida.Tela());
			Assert.DoesNotContain("Ad: interstitial", saida);
			Assert.False(GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
		}
	}

	[Fact]
	public void EntradaRecusadaVoltaAoMenu()
	{
		OutroJogador.NovaSala();
		Partida.Jogar("wait 8");
		// Sign-in is made to fail, so asking for 2 Players must fall back to the main menu without
		// connecting.
		GooglePlayGames.PlayGamesPlatform.signInFails = true;
		Partida.Mais("click 2 Players", "wait 0.1");
		Assert.Equal(0, Partida.Achar<MenuInicial>().menuIndex);
		Assert.False(Estatico.conectado);
		Assert.Contains("[Button 2] 2 Players", Partida.Tela());
	}

	/// <summary>Whether a value lies on the 0.01 grid that a rounded message would give.</summary>
	private static bool Centesimo(float valor) { return System.Math.Abs(valor * 100.0 - System.Math.Round(valor * 100.0)) < 0.001; }

	[Fact]
	public void PartidaSincronizaEGanhaNaMeta()
	{
		// This side hosts, so it plays the raccoon as player 1 and the dog is the other side's
		// clone, with no IA_cao driving it.
		using (OutroJogador outro = Partida1())
		{
			Assert.Equal(1, Estatico.jogador);
			Assert.Equal("Cao1(Clone)", GameObject.FindGameObjectWithTag("PlayerConectado").name);
			Assert.Null(Partida.Achar<IA_cao>());
			Transform cao = Estatico.jogador2.GetComponent<PlayerPosicao>().pPosition;
			// The other side pushes its stick for one second, so the dog's copy here must move
			// forward past z = -6.
			outro.Digitar("stick 0.3 1", "wait 1", "stick 0 0");
			Assert.True(Partida.Ate(() => cao.position.z > -6f, 10f));
			// The test fails only if both coordinates sit on the 0.01 grid, so the dog's copy here
			// must hold values that are not just the rounded numbers from messages.
			Assert.False(Centesimo(cao.position.x) && Centesimo(cao.position.z));

			// Cacar drives this side's hunt; 300 s is the time it is given.
			Partida.Cacar(300f);
			Assert.True(Partida.Ate(() => Engine.ActiveSceneName == "GameOver", 10f));
			Partida.Mais("wait 0.1");
			Assert.Contains("[Label] WIN!!!", Partida.Tela());
			Assert.True(Partida.Ate(() => outro.Saida.Contains("[Label] Loser!!!"), 10f));
			Assert.Equal(Estatico.pontos + 2, PlayerPrefs.GetInt("Pontuacao"));

			Partida.Mais("click Menu", "wait 0.2");
			Assert.Equal("Menu", Engine.ActiveSceneName);
			Assert.False(GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
			// Searching from the index of the last Loser!!! makes only a menu that appears after
			// the game over count.
			int fim = outro.Saida.LastIndexOf("Loser!!!");
			Assert.True(Partida.Ate(() => outro.Saida.IndexOf("== Menu ==", fim) > 0, 10f));
		}
	}

	[Fact]
	public void CaoDesisteEGuaxinimGanha()
	{
		using (OutroJogador outro = Partida1())
		{
			outro.Digitar("click MENU", "wait 0.2", "click Yes!");
			Assert.True(Partida.Ate(() => Engine.ActiveSceneName == "GameOver", 10f));
			Partida.Mais("wait 0.1");
			Assert.Contains("[Label] WIN!!!", Partida.Tela());
			Assert.True(Partida.Ate(() => outro.Saida.Contains("[Label] Loser!!!"), 10f));

			// The dog goes to the menu first, then this side; both meet again in a new room.
			int fim = outro.Saida.LastIndexOf("Loser!!!");
			outro.Digitar("click Menu");
			Assert.True(Partida.Ate(() => outro.Saida.IndexOf("[Button 2] 2 Players", fim) > 0, 20f));
			// Here the room must be closed even though this side is still on the GameOver screen.
			Assert.True(Partida.Ate(() => !GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected(), 10f));
			Partida.Mais("click Menu");
			Assert.True(Partida.Ate(() => Partida.Tela().Contains("[Button 2] 2 Players"), 20f));
			Partida.Mais("click 2 Players");
			// This side hosts the new room, so it must be waiting for players before the other
			// side asks.
			Assert.True(Partida.Ate(() => NetworkManager.GetNetworkState == NetworkState.WaintingForPlayers, 10f));
			// Only text printed after this point counts, so the earlier Ok from the first match
			// cannot satisfy the check.
			fim = outro.Saida.Length;
			outro.Digitar("click 2 Players");
			Assert.True(Partida.Ate(() => Partida.Tela().Contains("Select"), 20f));
			Assert.True(Partida.Ate(() => outro.Saida.IndexOf("[Button 1] Ok", fim) > 0, 20f));
		}
	}

	[Fact]
	public void SemMensagensOVigiaDesconecta()
	{
		using (OutroJogador outro = Partida1())
		{
			// The other process ends mid-match and sends nothing more.
			outro.Dispose();
			// At 19 s of silence the match is still running and at 21 s it has ended, so the
			// disconnect watch fires between 19 and 21 s without messages.
			Partida.Mais("wait 19");
			Assert.Equal("Mapa1", Engine.ActiveSceneName);
			Partida.Mais("wait 2");
			Assert.Equal("GameOver", Engine.ActiveSceneName);
			Partida.Mais("wait 0.1");
			Assert.Contains("[Label] Disconnected!!!", Partida.Tela());
		}
	}
}
