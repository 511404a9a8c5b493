/*
 * Drives the menu scene from a fresh start with typed commands and reads the drawn GUI text to
 * check the splash, the main menu, character and map choice, saved map progress, ads, the demo
 * store link, premium unlocking and the newer panel menu. Partida.Jogar starts each run and
 * returns its output, Partida.Mais continues it and Partida.Tela gives the current screen. Saved
 * progress is set through PlayerPrefs and takes effect when the Menu scene is reloaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu's jobs, played from the start on typed commands.</summary>
public class MenuTeste
{
	/// <summary>
	/// The three main menu buttons in order, with the newlines and indentation the screen text
	/// uses, so a match proves the whole menu is showing.
	/// </summary>
	private const string Principal = "[Button 1] 1 Player\n  [Button 2] 2 Players\n  [Button 3] Exit\n";

	/// <summary>
	/// One bool per map button in draw order, true where the button is enabled; it reads the last
	/// drawn frame, so a wait or click must come first.
	/// </summary>
	private static bool[] Mapas() { return GUI.drawn.Where(c => c.text.StartsWith("button:estrelas")).Select(c => c.enabled).ToArray(); }

	[Fact]
	public void IntroducaoUmaVezEDepoisOMenu()
	{
		// At 3 s the splash is still up and the menu is not drawn yet; by 8 s it is.
		string aos3 = Partida.Jogar("wait 3");
		Assert.Contains("SplashImagem", Partida.Tela());
		Assert.DoesNotContain("1 Player", aos3);
		Assert.True(Partida.Achar<MenuInicial>().enabled);

		Partida.Mais("wait 5");
		Assert.Contains(Principal, Partida.Tela());
		Assert.True(Estatico.introducao);
		Assert.Null(Partida.Achar<Introducao>());

		// Reloading the Menu scene while the intro flag is set must skip the splash entirely.
		Application.LoadLevel("Menu");
		string denovo = Partida.Mais("wait 0.1");
		Assert.DoesNotContain("SplashImagem", denovo);
		Assert.Contains(Principal, Partida.Tela());
	}

	[Fact]
	public void EscolhaDePersonagemDaAVoltaEVolta()
	{
		Partida.Jogar("wait 8", "click 1 Player", "click 2");
		EscolherModelo escolha = Partida.Achar<EscolherModelo>();
		Assert.Equal(2, Estatico.indiceModelo);
		Assert.Equal(new[] { false, false, true }, escolha.modelos.Select(m => m.GetComponent<Renderer>().enabled));

		// The 3 and 5 buttons step through models and textures, and this sequence ends on model 0
		// with texture 0.
		Partida.Mais("click 3", "click 5", "click 5", "click 5");
		Assert.Equal(0, Estatico.indiceModelo);
		Assert.Equal(0, Estatico.indiceTexturas);
		Assert.Equal("pelagem0", escolha.modelos[0].GetComponent<Renderer>().material.mainTexture.name);

		Partida.Mais("click Select");
		Assert.Contains("[Label] Maps", Partida.Tela());
		// Leaving character choice for the map list hides every model.
		Assert.True(escolha.modelos.All(m => !m.GetComponent<Renderer>().enabled));

		Partida.Mais("click Back", "click Back", "wait 0.1");
		Assert.Contains(Principal, Partida.Tela());
		// Escape on the character screen goes back to the main menu without an ad, since the ad is
		// shown when Escape is used on the main menu itself.
		string saida = Partida.Mais("click 1 Player", "key Escape", "wait 0.1");
		Assert.Contains(Principal, Partida.Tela());
		Assert.DoesNotContain("Ad: interstitial", saida);

		// A menu index that no screen uses must still go back to the main menu on Escape.
		Partida.Achar<MenuInicial>().menuIndex = 20;
		saida = Partida.Mais("wait 0.1", "key Escape", "wait 0.1");
		Assert.Contains(Principal, Partida.Tela());
		Assert.DoesNotContain("Ad: interstitial", saida);
	}

	[Fact]
	public void ListaDeMapasAbreSoOQueEstaSalvo()
	{
		Partida.Jogar("wait 8", "click 1 Player", "click Select");
		// With nothing saved, only map 1 is open.
		Assert.Equal(new[] { true, false, false, false, false, false, false, false }, Mapas());

		// Saved progress is a version tag followed by one "map,open,stars" entry per map; here
		// maps 1 and 2 are open and map 1 has 2 stars.
		PlayerPrefs.SetString("Mapas", "Mapas_V0.1;1,true,2;2,true,0;3,false,0;4,false,0;5,false,0;6,false,0;7,false,0;8,false,0");
		Application.LoadLevel("Menu");
		// Map 3 is still closed, so its click must neither load a scene nor set the map index.
		Partida.Mais("wait 0.1", "click 1 Player", "click Select", "click 3");
		Assert.Equal(new[] { true, true, false, false, false, false, false, false }, Mapas());
		Assert.Contains("button:estrelas2", Partida.Tela());
		Assert.Equal("Menu", Engine.ActiveSceneName);
		Assert.Equal(0, MenuInicial.mapaIndice);

		Partida.Mais("key Escape", "wait 0.1");
		// Escape from the map list returns to the character screen, where the label shows.
		Assert.Contains("[Label] BODDY", Partida.Tela());
		Partida.Mais("click Select", "click Back", "wait 0.1");
		Assert.Contains("[Label] BODDY", Partida.Tela());
	}

	[Fact]
	public void MapasSalvosPadraoEVersaoNova()
	{
		Partida.Jogar("wait 2");
		string padrao = PlayerPrefs.GetString("Mapas");
		// The first start writes the default list, with only map 1 open and no stars.
		Assert.StartsWith("Mapas_V0.1;1,true,0;2,false,0;", padrao);

		// A list saved under an older version tag is replaced by the default on load, even though
		// it had map 2 open and stars earlier.
		PlayerPrefs.SetString("Mapas", "Mapas_V0.0;1,true,3;2,true,3");
		Application.LoadLevel("Menu");
		Partida.Mais("wait 2");
		Assert.Equal(padrao, PlayerPrefs.GetString("Mapas"));
	}

	[Fact]
	public void EscolherMapaAbreARodada()
	{
		// The 3 and 5 clicks pick model 1 with texture 1 before the map, and loading a map from
		// the menu shows the loading label and the menu interstitial.
		string saida = Partida.Jogar("wait 8", "click 1 Player", "click 3", "click 5", "click Select", "click 1", "wait 0.2");
		Assert.Contains("[Label] LOADING...", saida);
		Assert.Contains("Ad: interstitial intersticial-menu shown", saida);
		Assert.Equal("Mapa1", Engine.ActiveSceneName);
		Assert.Equal(1, Estatico.jogador);
		Assert.Equal(1, Estatico.mapaIndice);
		Assert.Equal(1, Estatico.indiceModelo);
		Assert.Equal(1, Estatico.indiceTexturas);
		Assert.False(Estatico.multiplayer);
	}

	[Fact]
	public void VersaoDemoAbreALojaNoLugarDoMapa2()
	{
		Partida.Jogar("wait 8");
		PlayerPrefs.SetString("Mapas", "Mapas_V0.1;1,true,0;2,true,0;3,false,0;4,false,0;5,false,0;6,false,0;7,false,0;8,false,0");
		Application.LoadLevel("Menu");
		Partida.Mais("wait 0.1");
		// The demo flag is set after the reload because reloading makes a new MenuInicial.
		Partida.Achar<MenuInicial>().demoVersion = true;
		string saida = Partida.Mais("click 1 Player", "click Select", "click 2", "wait 0.2");
		// In demo mode an open map 2 sends the player to the store page instead of loading it.
		Assert.Contains("OpenURL: market://details?id=", saida);
		Assert.Equal("Menu", Engine.ActiveSceneName);
	}

	[Fact]
	public void SairMostraAnuncioEFecha()
	{
		string saida = Partida.Jogar("wait 8", "click Exit", "wait 5");
		Assert.Contains("Ad: interstitial", saida);
		// 13 s of waits were typed, but the clock stays under 8.5 s, so the game quit within half
		// a second of Exit; Escape on the main menu does the same.
		Assert.True(Time.time < 8.5f);

		saida = Partida.Jogar("wait 8", "key Escape", "wait 5");
		Assert.Contains("Ad: interstitial", saida);
		Assert.True(Time.time < 8.5f);
	}

	[Fact]
	public void PremiumAbreTodosOsMapas()
	{
		Partida.Jogar("wait 8", "click 1 Player", "click Select");
		MenuInicial menu = Partida.Achar<MenuInicial>();
		// The premium button is read from the menu's btnPremium field by name.
		GameObject premium = Auxiliar.Campo<GameObject>(menu, "btnPremium");
		Assert.True(premium.activeSelf);

		// Unlocking hides the premium button, stores the pr key and opens every map; after a
		// reload the stored key alone keeps all maps open.
		menu.UnlockMap();
		Partida.Mais("wait 0.1");
		Assert.False(premium.activeSelf);
		Assert.True(PlayerPrefs.HasKey("pr"));
		Assert.True(Mapas().All(aberto => aberto));

		Application.LoadLevel("Menu");
		Partida.Mais("wait 0.1", "click 1 Player", "click Select");
		Assert.True(Partida.Achar<MenuInicial>().IsUnlockedMaps);
		Assert.True(Mapas().All(aberto => aberto));
	}

	[Fact]
	public void AnuncioPedidoNoMapaApareceUmaVez()
	{
		Partida.Jogar("wait 8", "click 1 Player", "click Select", "click 1", "wait 0.2");
		var saida = new System.IO.StringWriter();
		System.IO.TextWriter antes = System.Console.Out;
		// Console output is captured only around the two ad calls, and restored in finally so
		// later output is not lost.
		System.Console.SetOut(saida);
		try
		{
			Estatico.publicidade.AbrirAnuncio();
			Estatico.publicidade.AbrirAnuncio();
		}
		finally { System.Console.SetOut(antes); }
		// Two requests write a single line, so only the first request shows an ad.
		Assert.Equal("Ad: interstitial intersticial-menu shown\n", saida.ToString().Replace("\r", ""));
	}

	[Fact]
	public void PaineisDoNovoMenu()
	{
		Partida.Jogar("wait 0.1");
		NewMenu novo = Partida.Achar<NewMenu>();
		string[] nomes = { "initialMenu_Panel", "characterSelectorMenu_Panel", "mapSelectorMenu_Panel", "waitingMenu_Panel" };
		GameObject[] paineis = nomes.Select(n => Auxiliar.Campo<GameObject>(novo, n)).ToArray();
		Renderer[] modelos = Partida.Achar<EscolherModelo>().modelos.Select(m => m.GetComponent<Renderer>()).ToArray();

		// Each step must leave exactly one of the four panels active; models show only on the
		// character panel.
		novo.ShowCharacterSelectorMenu();
		Assert.Equal(new[] { false, true, false, false }, paineis.Select(p => p.activeSelf));
		Assert.True(modelos[0].enabled);
		novo.SelectModelo();
		Assert.Equal(new[] { false, false, true, false }, paineis.Select(p => p.activeSelf));
		Assert.True(modelos.All(m => !m.enabled));
		novo.SelectMap();
		Assert.Equal(new[] { false, false, false, true }, paineis.Select(p => p.activeSelf));
		novo.ShowInitialMenu();
		Assert.Equal(new[] { true, false, false, false }, paineis.Select(p => p.activeSelf));
	}
}
