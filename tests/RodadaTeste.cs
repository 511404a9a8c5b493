/*
 * Plays single-player rounds from a fresh start through typed commands and checks movement, the
 * special run, prey, the dog's AI, the catnip, scenery, zone loading, the in-game menu and the
 * GameOver screen. Comecar opens any map by turning on fasesAbertas before choosing. Most tests
 * first click Ok to clear the tutorial, then move the cat's body straight through Colocar, or
 * disable an AI, to set up a case and step time with waits. Shared state such as points, prey
 * count, winner and map index lives in Estatico statics and PlayerPrefs, which the asserts read
 * directly.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A single-player round's jobs, played from the start on typed commands.</summary>
public class RodadaTeste
{
	/// <summary>From a fresh start to map n (all maps opened by the scene's fasesAbertas).</summary>
	private static void Comecar(int mapa = 1)
	{
		Partida.Jogar("wait 8");
		// fasesAbertas is set before the list is drawn, so clicking any map number loads it even
		// when saved progress would keep it closed.
		Partida.Achar<MenuInicial>().fasesAbertas = true;
		Partida.Mais("click 1 Player", "click Select", "click " + mapa, "wait 0.5");
		Assert.Equal("Mapa" + mapa, Engine.ActiveSceneName);
	}

	private static Transform Corpo() { return Partida.Corpo(); }
	private static controleMovimento Movimento() { return Partida.Movimento(); }
	private static void Cacar(float segundos) { Partida.Cacar(segundos); }

	[Fact]
	public void RodadaGanhaAbreOMapa2EVoltaAoMenu()
	{
		Comecar();
		// Ok closes the tutorial box that starts map 1.
		Partida.Mais("click Ok");
		Cacar(90f);
		Assert.Equal("GameOver", Engine.ActiveSceneName);
		Assert.True(Estatico.vencedor);
		Assert.True(Estatico.pontos >= 20);
		Assert.Equal(Estatico.pontos, PlayerPrefs.GetInt("Pontuacao"));
		Assert.Equal(Estatico.pontos, PlayerPrefs.GetInt("PontoRecorde"));
		Partida.Mais("wait 0.1");
		// A win under 30 s is expected to show three stars and otherwise two, and the saved entry
		// for map 1 must match, with map 2 opened and map 3 still closed.
		int estrelas = Estatico.tempo < 30f ? 3 : 2;
		Assert.Contains("button:estrelas" + estrelas, Partida.Tela());
		Assert.StartsWith("Mapas_V0.1;1,true," + estrelas + ";2,true,0;3,false,0", PlayerPrefs.GetString("Mapas"));

		Partida.Mais("click Menu", "wait 0.2");
		Assert.Equal("Menu", Engine.ActiveSceneName);
		// Going back to the menu resets points and the map index.
		Assert.Equal(0, Estatico.pontos);
		Assert.Equal(0, Estatico.mapaIndice);
		Partida.Mais("click 1 Player", "click Select");
		Assert.Equal(new[] { true, true, false }, GUI.drawn.Where(c => c.text.StartsWith("button:estrelas")).Take(3).Select(c => c.enabled));
	}

	[Fact]
	public void JogadorMontadoSozinho()
	{
		Comecar();
		controleMovimento movimento = Movimento();
		Assert.Equal("Guaxinim1(Clone)", movimento.gato.name);
		Assert.Equal("Gato", movimento.gato.tag);
		Assert.Same(Corpo(), movimento.gato.transform.parent);
		Assert.Same(movimento.gato.GetComponent<Animator>(), movimento.anim);
		Assert.Equal("pelagem0", movimento.gatoMesh.GetComponent<Renderer>().material.mainTexture.name);
		// Choosing a character is done before the round, so the in-round chooser component is not
		// present in single player, and neither are the multiplayer parts.
		Assert.Null(movimento.GetComponent<EscolherGato>());
		Assert.Null(Partida.Achar<MP_Mundo>());
		Assert.Null(Partida.Achar<Animador_MP>());
		Assert.False(Estatico.pausado);
	}

	[Fact]
	public void JoystickAndaCorreRecuaEGira()
	{
		Comecar();
		Transform corpo = Corpo();
		controleMovimento movimento = Movimento();
		// At stick 0.3 the body walks about 1.2 in one second without running.
		Partida.Mais("stick 0 0.3", "wait 1");
		Assert.InRange(corpo.position.z, 1.1f, 1.3f);
		Assert.False(movimento.correndo);
		Assert.Equal(0, movimento.anim.GetInteger("AnimacaoChave"));

		// Full stick moves it about 2.2 more in half a second and sets Correndo.
		Partida.Mais("stick 0 1", "wait 0.5");
		Assert.InRange(corpo.position.z, 3.3f, 3.45f);
		Assert.True(movimento.anim.GetBool("Correndo"));

		// Half stick backwards takes back about 1.05 in half a second.
		Partida.Mais("stick 0 -0.5", "wait 0.5");
		Assert.InRange(corpo.position.z, 2.25f, 2.4f);
		Assert.Equal(1, movimento.animacaoChave);

		Quaternion antes = corpo.rotation;
		// Full sideways stick turns it about 64 degrees in half a second and does not move it.
		Partida.Mais("stick 1 0", "wait 0.5");
		Assert.InRange(Quaternion.Angle(antes, corpo.rotation), 60f, 68f);
		Assert.InRange(corpo.position.z, 2.25f, 2.4f);

		Partida.Mais("stick 0 0");
		Assert.Equal(6, movimento.animacaoChave);
	}

	[Fact]
	public void PuloEGravidade()
	{
		Comecar();
		// With no animator the jump must still run without exceptions.
		Movimento().anim = null;
		// A touch beginning at 1200,50 is the jump; the body leaves the ground on the same step.
		Partida.Mais("touch 1200 50 Began");
		Assert.True(Corpo().position.y > 0.1f);
		Assert.Equal(7, Movimento().animacaoChave);
		Partida.Mais("wait 0.3");
		Assert.True(Corpo().position.y > 0.5f);
		Assert.DoesNotContain("Exception", Auxiliar.Avisos(() => Partida.Mais("wait 1")));
		// By 1.3 s the body is back at exactly y = 0.
		Assert.Equal(0f, Corpo().position.y);
		Assert.Equal(6, Movimento().animacaoChave);
	}

	[Fact]
	public void CorridaEspecialEEspera()
	{
		Comecar();
		controleMovimento movimento = Movimento();
		GUIText contagem = movimento.botaoCorrer.GetComponent<GUIText>();
		// Key A starts the special run and puts the Especial material on the mesh, keeping the fur
		// texture.
		Partida.Mais("key A", "wait 0.03");
		Assert.True(movimento.especial);
		Assert.Equal("Especial (Instance)", movimento.gatoMesh.GetComponent<Renderer>().material.name);
		Assert.Equal("pelagem0", movimento.materialEspecial.mainTexture.name);
		Partida.Mais("stick 0 1", "wait 0.3", "stick 0 0");
		Assert.True(Corpo().position.z > 2f);

		// After 6 s the special run has ended, the fur material is back and the run button shows
		// an 8 countdown; touching it at 1200,150 does nothing then.
		Partida.Mais("wait 6");
		Assert.False(movimento.especial);
		Assert.StartsWith("Pelagem", movimento.gatoMesh.GetComponent<Renderer>().material.name);
		Assert.True(contagem.enabled);
		Assert.Equal("8", contagem.text);
		Partida.Mais("touch 1200 150 Ended");
		Assert.False(movimento.especial);

		// After 10 more seconds the countdown is hidden and the same touch starts a new special
		// run.
		Partida.Mais("wait 10");
		Assert.False(contagem.enabled);
		Partida.Mais("touch 1200 150 Ended");
		Assert.True(movimento.especial);
	}

	private static IA_Presas EsperarPresa()
	{
		// Waits up to 600 steps of 0.03 s, about 18 s, and returns null if no prey has appeared by
		// then.
		for (int i = 0; i < 600 && Partida.Achar<IA_Presas>() == null; i++) Partida.Mais("wait 0.03");
		return Partida.Achar<IA_Presas>();
	}

	[Fact]
	public void PresaNasceNoNinhoEPasseia()
	{
		Comecar();
		Partida.Mais("click Ok");
		Transform ninho = Partida.Achar<Ninho_Presas>().transform;
		IA_Presas presa = EsperarPresa();
		Assert.True(Vector3.Distance(presa.transform.position, ninho.position) < 0.1f);
		Assert.Same(ninho, presa.ninho);
		Assert.Same(ninho, presa.transform.parent);
		// Each prey gets three Ponto targets under the nest, and it is parented to the nest too.
		Assert.Equal(new[] { "Ponto", "Ponto", "Ponto" }, presa.pontosDest.Select(p => p.name));
		Assert.True(presa.pontosDest.All(p => p.parent == ninho));
		Partida.Mais("wait 2");
		Assert.True(presa.GetComponent<Animation>().IsPlaying("Walk"));
		for (int i = 0; i < 20; i++)
		{
			Partida.Mais("wait 1");
			// The nest never holds more than one prey at a time.
			Assert.True(ninho.GetComponentsInChildren<IA_Presas>().Length <= 1);
		}

		// A second area, and a prey with no Controle_Renderes.
		Ninho_Presas ninhoPresas = ninho.GetComponent<Ninho_Presas>();
		// With area2 set, and a prey prefab that has only Animation and IA_Presas, the nest must
		// still spawn a prey with three targets under itself.
		ninhoPresas.area2 = ninhoPresas.area;
		ninhoPresas.presaModelo = Engine.Prefab(() => { var rato = new GameObject("Rato"); rato.AddComponent<Animation>(); rato.AddComponent<IA_Presas>(); return rato; });
		// The current prey is removed, so the next spawn uses the new prefab.
		if (Partida.Achar<IA_Presas>()) UnityEngine.Object.Destroy(Partida.Achar<IA_Presas>().gameObject);
		Partida.Mais("wait 0.03");
		presa = EsperarPresa();
		Assert.Null(presa.GetComponent<Controle_Renderes>());
		Assert.Same(ninho, presa.transform.parent);
		Assert.Equal(3, presa.pontosDest.Length);
	}

	/// <summary>Puts the cat's body at a point (the scene's setup for a test).</summary>
	private static void Colocar(Vector3 ponto) { Corpo().position = ponto; }

	[Fact]
	public void PresaFogeDoGatoAVistaMenosNaCorrida()
	{
		Comecar();
		Partida.Mais("click Ok");
		IA_Presas presa = EsperarPresa();
		Partida.Mais("wait 0.1");
		Vector3 frente = presa.transform.position + presa.transform.rotation * Vector3.forward * 2f;
		// During a special run a cat 2 units in front does not scare the prey, which stays in
		// state 0.
		Partida.Mais("key A");
		Colocar(frente);
		Partida.Mais("wait 0.1");
		Assert.Equal(0, Auxiliar.Campo<int>(presa, "estadoChave"));

		// 16 s is past the special run and its countdown, so the next cat in view makes the prey
		// flee in state 2 back to the nest, where it disappears without giving points.
		Partida.Mais("wait 16");
		presa = EsperarPresa();
		Partida.Mais("wait 0.1");
		Colocar(presa.transform.position + presa.transform.rotation * Vector3.forward * 2f);
		Partida.Mais("wait 0.1");
		Assert.Equal(2, Auxiliar.Campo<int>(presa, "estadoChave"));
		Assert.Same(presa.ninho, Auxiliar.Campo<Transform>(presa, "pontoDest"));
		Partida.Mais("wait 5");
		Assert.True(presa == null);
		Assert.Equal(0, Estatico.presas);
	}

	[Fact]
	public void PresaPegaAte035DaPontosEAviso()
	{
		Comecar();
		Partida.Mais("click Ok");
		IA_Presas presa = EsperarPresa();
		Partida.Mais("wait 0.1");
		// The point is 1/30 ahead of the prey and 0.31 to the side, about 0.312 away in total,
		// which is inside the 0.35 catch distance.
		Vector3 alvo = presa.transform.position + presa.transform.rotation * Vector3.forward * (1f / 30f);
		Colocar(alvo + new Vector3(0.31f, 0f, 0f));
		Partida.Mais("wait 0.03");
		Assert.Equal(10, Estatico.pontos);
		Assert.Equal(1, Estatico.presas);
		Assert.Contains("[Label] +10 Food Points!", Partida.Tela());
		// The body is moved away so no second catch happens; the +10 label still shows at 2.5 s,
		// is gone by 3.5 s, and a new prey then appears.
		Colocar(new Vector3(0f, 0f, 0f));
		Partida.Mais("wait 2.5");
		Assert.Contains("+10 Food Points!", Partida.Tela());
		Partida.Mais("wait 1");
		Assert.DoesNotContain("Food Points", Partida.Tela());
		Assert.NotNull(EsperarPresa());
	}

	[Fact]
	public void ToqueDaPresaDaPontosEToqueDoCaoPerde()
	{
		Comecar();
		Partida.Mais("click Ok");
		IA_Presas presa = EsperarPresa();
		// Disabling the prey's AI keeps it still, so touching it from 0.1 above catches it.
		presa.enabled = false;
		Partida.Mais("wait 0.1");
		Colocar(presa.transform.position + new Vector3(0f, 0.1f, 0f));
		Partida.Mais("wait 0.1");
		Assert.Equal(10, Estatico.pontos);
		Assert.Equal(1, Estatico.presas);
		Assert.True(presa == null);

		IA_cao cao = Partida.Achar<IA_cao>();
		cao.enabled = false;
		// The dog's AI is disabled and the dog is put on the cat: the round is lost, and the 10
		// points already won are saved.
		cao.transform.position = Corpo().position;
		Partida.Mais("wait 0.2");
		Assert.True(PontuacaoControle.gameover);
		Assert.False(Estatico.vencedor);
		Assert.Equal("GameOver", Engine.ActiveSceneName);
		Assert.Equal(10, PlayerPrefs.GetInt("Pontuacao"));
	}

	[Fact]
	public void CaoPatrulhaComeDorme()
	{
		Comecar();
		Partida.Mais("click Ok");
		IA_cao cao = Partida.Achar<IA_cao>();
		var vistos = new System.Collections.Generic.HashSet<int>();
		bool comeuNaTijela = false, dormiuNaCasinha = false;
		// Up to 600 s of play, sampled once a second, until the dog has been seen stopped at its
		// bowl eating and at its kennel sleeping.
		for (int s = 0; s < 600 && !(comeuNaTijela && dormiuNaCasinha); s++)
		{
			Partida.Mais("wait 1");
			vistos.Add(cao.estadoIndice);
			bool parado = !cao.GetComponent<UnityEngine.AI.NavMeshAgent>().hasPath;
			comeuNaTijela |= parado && cao.animacaoChave == 1 && Vector3.Distance(cao.transform.position, cao.tijelaComida.position) < 0.1f;
			dormiuNaCasinha |= parado && cao.animacaoChave == 0 && Vector3.Distance(cao.transform.position, cao.casinha.position) < 0.1f;
		}
		Assert.True(comeuNaTijela);
		Assert.True(dormiuNaCasinha);
		Assert.Contains(2, vistos);
		Assert.Contains(3, vistos);

		// Eating drawn with the dog already at the bowl, with the stopping distance an attack leaves: it eats there.
		cao.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 0.5f;
		cao.transform.position = cao.tijelaComida.position;
		cao.estadoIndice = 1;
		// Resetting the state timer keeps the dog in state 1 for the next second.
		Cenas.Definir(cao, "tempoEstado", 0f);
		Partida.Mais("wait 1");
		Assert.Equal(1, cao.estadoIndice);
		Assert.Equal(1, cao.animacaoChave);
		Assert.Equal("Mapa1", Engine.ActiveSceneName);
	}

	[Fact]
	public void CaoPersegueOGatoAVistaMenosNaCorrida()
	{
		Comecar();
		Partida.Mais("click Ok");
		IA_cao cao = Partida.Achar<IA_cao>();
		// During a special run a cat 5 units in front of the dog is not chased.
		Partida.Mais("key A");
		Colocar(cao.transform.position + cao.transform.rotation * Vector3.forward * 5f);
		Partida.Mais("wait 1");
		Assert.NotEqual(4, cao.estadoIndice);

		// The cat goes out of the way for 6 s while the special run ends; back in front of the dog
		// it is chased in state 4 and caught within 3 s.
		Colocar(new Vector3(0f, 0f, 0f));
		Partida.Mais("wait 6");
		Colocar(cao.transform.position + cao.transform.rotation * Vector3.forward * 5f);
		Partida.Mais("wait 0.1");
		Assert.Equal(4, cao.estadoIndice);
		Partida.Mais("wait 3");
		Assert.Equal("GameOver", Engine.ActiveSceneName);
		Assert.False(Estatico.vencedor);
	}

	/// <summary>
	/// Cooperative mode, which no scene sets: the flags and the other player are put as MP_Mundo
	/// puts them.
	/// </summary>
	[Fact]
	public void CooperativoPresaAndaOOutroPegaECaoPoupaOAlvoEspecial()
	{
		Comecar();
		Partida.Mais("click Ok");
		// The other player is a body at x = 20 reported through PlayerPosicao, with an Animador_MP
		// for its special flag.
		var outro = new GameObject("Outro");
		Transform corpoOutro = new GameObject("CorpoOutro").transform;
		corpoOutro.position = new Vector3(20f, 0f, 0f);
		outro.AddComponent<PlayerPosicao>().pPosition = corpoOutro;
		Animador_MP animador = outro.AddComponent<Animador_MP>();
		Estatico.jogador1 = Movimento().gameObject;
		Estatico.jogador2 = outro;
		Estatico.multiplayer = Estatico.modCooperative = true;
		// The current prey is removed so the next one spawns with cooperative mode on.
		if (Partida.Achar<IA_Presas>()) UnityEngine.Object.Destroy(Partida.Achar<IA_Presas>().gameObject);
		Partida.Mais("wait 0.03");

		IA_Presas presa = EsperarPresa();
		Partida.Mais("wait 1");
		// The prey must have walked more than 0.5 away from the nest; moving the other body onto
		// it catches it for the shared count.
		Assert.True(Vector3.Distance(presa.transform.position, presa.ninho.position) > 0.5f);
		corpoOutro.position = presa.transform.position;
		Partida.Mais("wait 0.03");
		Assert.Equal(1, Estatico.presas);

		IA_cao cao = Partida.Achar<IA_cao>();
		// The dog reads its own multiplayer field, which is set here by name.
		Cenas.Definir(cao, "multiplayer", true);
		// While the other player is in a special run, the dog 3 units behind does not chase it;
		// once the flag is cleared, it does.
		animador.especial = true;
		corpoOutro.position = cao.transform.position + cao.transform.rotation * Vector3.forward * 3f;
		Partida.Mais("wait 0.1");
		Assert.NotEqual(4, cao.estadoIndice);
		animador.especial = false;
		Partida.Mais("wait 0.1");
		Assert.Equal(4, cao.estadoIndice);
	}

	[Fact]
	public void ErvaSobeAPotenciaEALuzDepoisPassa()
	{
		Comecar();
		Partida.Mais("click Ok");
		ErvaDosGatos erva = Partida.Achar<ErvaDosGatos>();
		Light luz = erva.luzVermelha.GetComponent<Light>();
		Colocar(new Vector3(4f, 0f, 0f));
		// Standing at (4,0,0) with a tiny stick input for 25 s brings the power to about 75,
		// roughly 3 a second from zero, and lights the red light above 7.
		Partida.Mais("stick 0.02 0", "wait 25");
		Assert.InRange(erva.potencia, 74f, 76f);
		Assert.True(luz.intensity > 7f);

		// Away from the herb, 20 s brings it down to about 55, roughly 1 a second; the light dims
		// and both reach zero within 60 s more.
		Colocar(new Vector3(4f, 0f, 5f));
		Partida.Mais("stick 0 0", "wait 20");
		Assert.InRange(erva.potencia, 54f, 56f);
		float acesa = luz.intensity;
		Partida.Mais("wait 2");
		Assert.True(luz.intensity < acesa);
		Partida.Mais("wait 60");
		Assert.Equal(0f, erva.potencia);
		Assert.True(luz.intensity < 0.01f);
	}

	[Fact]
	public void BorboletaAndarilhoEMeshEscondida()
	{
		Comecar();
		Partida.Mais("click Ok");
		IA_Borboleta borboleta = Partida.Achar<IA_Borboleta>();
		Navegar andarilho = Partida.Achar<Navegar>();
		Vector3 inicio = andarilho.transform.position;
		float perto = float.MaxValue;
		// 150 steps of 0.03 s, about 4.5 s, in which the butterfly must come within 0.5 of one of
		// its targets and the walker must move more than 1.
		for (int i = 0; i < 150; i++)
		{
			Partida.Mais("wait 0.03");
			perto = Math.Min(perto, borboleta.pontosDest.Min(p => Vector3.Distance(borboleta.transform.position, p.position)));
		}
		Assert.True(perto < 0.5f);
		Assert.True(Vector3.Distance(andarilho.transform.position, inicio) > 1f);

		// State 2 makes the butterfly leave, and it is destroyed within 5 s.
		Cenas.Definir(borboleta, "estadoChave", 2);
		Partida.Mais("wait 5");
		Assert.True(borboleta == null);

		Controle_Renderes arbusto = Partida.Achar<Controle_Renderes>();
		// A Controle_Renderes hides its renderer while its area object is inactive and shows it
		// again once it is active.
		arbusto.area.gameObject.SetActive(false);
		Partida.Mais("wait 0.1");
		Assert.False(arbusto.GetComponent<Renderer>().enabled);
		arbusto.area.gameObject.SetActive(true);
		Partida.Mais("wait 0.1");
		Assert.True(arbusto.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void ZonaCarregaObjetosPorCima()
	{
		Comecar();
		Partida.Mais("click Ok");
		GameObject zona = Partida.Achar<AbrirCenas>().gameObject;
		// Walking backwards for a second enters the zone: the loading label shows, the zone's
		// loader is removed and ObjetosControle is enabled.
		string saida = Partida.Mais("stick 0 -1", "wait 1", "stick 0 0");
		Assert.Contains("[Label] Carregando Objetos...", saida);
		Assert.Null(zona.GetComponent<AbrirCenas>());
		Assert.True(zona.GetComponent<ObjetosControle>().enabled);
		// The objects come in as a second loaded scene while Mapa1 stays active, and the nest is
		// still found.
		Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.sceneCount);
		Assert.Equal("Mapa1", Engine.ActiveSceneName);
		Assert.NotNull(Partida.Achar<Ninho_Presas>());
	}

	[Fact]
	public void BarraMenuInternoETutorial()
	{
		Comecar();
		Assert.Contains("Find food scraps", Partida.Tela());
		Partida.Mais("click Ok", "wait 0.03");
		Assert.DoesNotContain("Find food scraps", Partida.Tela());
		Estatico.pontos = 10;
		Partida.Mais("wait 0.1");
		// 10 points show as 50 %, which puts a full bar at 20 points on map 1.
		Assert.Equal(50, Partida.Achar<CaixadeStatus>().porcentagemPontos);

		Partida.Mais("click MENU");
		Assert.Contains("[Label] You are quit for menu?", Partida.Tela());
		// No closes the quit question and keeps the round; Yes ends it as a loss.
		Partida.Mais("click No!", "wait 0.03");
		Assert.DoesNotContain("You are quit", Partida.Tela());
		Partida.Mais("click MENU", "click Yes!", "wait 0.1");
		Assert.Equal("GameOver", Engine.ActiveSceneName);
		Assert.False(Estatico.vencedor);

		Comecar(2);
		// Map 2 has no tutorial box.
		Assert.DoesNotContain("Find food scraps", Partida.Tela());
	}

	/// <summary>The GameOver screen of map n after a round of that many seconds.</summary>
	private static string Fim(int mapa, float tempo)
	{
		// The map, time and scene are set directly, without a real round.
		Estatico.mapaIndice = mapa;
		Estatico.tempo = tempo;
		Application.LoadLevel("GameOver");
		Partida.Mais("wait 0.1");
		return Partida.Tela();
	}

	[Fact]
	public void EstrelasPeloTempoNuncaBaixam()
	{
		Partida.Jogar("wait 2");
		// Map 1 is saved with three stars; a 45 s win shows two but the saved three stay, and map
		// 2 opens.
		PlayerPrefs.SetString("Mapas", "Mapas_V0.1;1,true,3;2,false,0;3,false,0;4,false,0;5,false,0;6,false,0;7,false,0;8,false,0");
		// The time and point targets used for the star count are set by hand here.
		Estatico.tempoMapa = 60f;
		Estatico.pontosMapa = 20;
		Estatico.vencedor = true;
		string tela = Fim(1, 45f);
		Assert.Contains("button:estrelas2", tela);
		Assert.Contains("box:mapa1", tela);
		Assert.StartsWith("Mapas_V0.1;1,true,3;2,true,0;", PlayerPrefs.GetString("Mapas"));

		// Map 2 won in 70 s shows one star, saves it and opens map 3.
		Assert.Contains("button:estrelas1", Fim(2, 70f));
		Assert.StartsWith("Mapas_V0.1;1,true,3;2,true,1;3,true,0;", PlayerPrefs.GetString("Mapas"));

		// A loss shows zero stars, leaves map 3 at zero and keeps map 4 closed.
		Estatico.vencedor = false;
		Estatico.pontos = 5;
		Assert.Contains("button:estrelas0", Fim(3, 20f));
		Assert.StartsWith("Mapas_V0.1;1,true,3;2,true,1;3,true,0;4,false,0", PlayerPrefs.GetString("Mapas"));
	}

	[Fact]
	public void RecomecarEPlacar()
	{
		Comecar(3);
		Partida.Mais("click MENU", "click Yes!", "wait 0.1");
		Estatico.pontos = 30;
		Estatico.presas = 3;
		// With the GameOver button set to Restart, the screen returns to map 3 within 0.5 s and
		// resets points and prey.
		GameOver.msgBT = "Restart";
		Partida.Mais("wait 0.5");
		Assert.Equal("Mapa3", Engine.ActiveSceneName);
		Assert.Equal(3, Estatico.mapaIndice);
		Assert.Equal(0, Estatico.pontos);
		Assert.Equal(0, Estatico.presas);

		Estatico.pontos = 120;
		Estatico.presas = 7;
		Estatico.calculePontuacao();
		// The scoreboard is saved as points|prey.
		Assert.Equal("120|7", PlayerPrefs.GetString("Placar"));
		Estatico.pontos = 90;
		Estatico.presas = 9;
		Estatico.calculePontuacao();
		// 90 points do not replace 120, even with more prey.
		Assert.Equal("120|7", PlayerPrefs.GetString("Placar"));
		Assert.False(Estatico.novoRecorde);
		Estatico.pontos = 130;
		Estatico.calculePontuacao();
		// 130 points replace it and take the current prey count of 9, setting the record flag.
		Assert.Equal("130|9", PlayerPrefs.GetString("Placar"));
		Assert.True(Estatico.novoRecorde);
	}
}
