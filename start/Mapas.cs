using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The eight maps share one layout; each map's points goal and time come from the table. The
/// player starts at the origin facing +z, a nest lies ahead, the dogs patrol far behind.
/// </summary>
public static partial class Cenas
{
	/// <summary>Points goal and time in seconds of maps 1 to 8.</summary>
	public static readonly int[,] Tabela =
	{
		{ 20, 60 }, { 30, 70 }, { 40, 80 }, { 50, 90 }, { 60, 100 }, { 70, 110 }, { 80, 120 }, { 90, 130 }
	};

	public const string CenaObjetos = "ObjetosMapa";

	private static void RegistrarMapas()
	{
		for (int mapa = 1; mapa <= 8; mapa++)
		{
			int indice = mapa - 1;
			Engine.RegisterScene("Mapa" + mapa, () => Mapa(Tabela[indice, 0], Tabela[indice, 1]));
		}
		Engine.RegisterScene("GameOver", FimDeJogo);
		Engine.RegisterScene(CenaObjetos, () => Objeto("Moita").AddComponent<Renderer>());
	}

	private static GameObject Em(GameObject objeto, float x, float y, float z)
	{
		objeto.transform.position = new Vector3(x, y, z);
		return objeto;
	}

	private static T Colisor<T>(GameObject objeto, float raio, bool gatilho) where T : Collider
	{
		T colisor = objeto.AddComponent<T>();
		colisor.radius = raio;
		colisor.isTrigger = gatilho;
		return colisor;
	}

	private static void Mapa(int pontos, int tempo)
	{
		GameObject cachorros = Objeto("Cachorros");
		GameObject controle = Objeto("Controle");
		PontuacaoControle rodada = controle.AddComponent<PontuacaoControle>();
		rodada.pontosMapa = pontos;
		rodada.tempoMapa = tempo;
		controle.AddComponent<MenuInterno>();
		controle.AddComponent<CaixadeStatus>();
		Mapeador mapeador = controle.AddComponent<Mapeador>();
		mapeador.MP1 = Engine.Prefab(() => Jogadores("MP1", 1));
		mapeador.MP2 = Engine.Prefab(() => Jogadores("MP2", 2));
		mapeador.cachorros = cachorros;

		GameObject destinos = Em(Objeto("Destinos"), 0f, 0f, -30f);
		Em(Objeto("Tijela", destinos.transform), -5f, 0f, -30f);
		Em(Objeto("Casinha", destinos.transform), 5f, 0f, -30f);
		Em(Objeto("Canteiro", destinos.transform), 0f, 0f, -35f);
		for (int i = 0; i < 2; i++)
		{
			GameObject cao = Em(Objeto("Cachorro" + i, cachorros.transform, "Cachorro"), 4f * i - 2f, 0f, -28f);
			cao.AddComponent<NavMeshAgent>();
			Animador(cao.AddComponent<Animator>());
			Colisor<Collider>(cao, 0.4f, true);
			cao.AddComponent<CapturarPresas>().cachorro = true;
			cao.AddComponent<IA_cao>().pontosDestino = new[] { destinos };
		}

		GameObject area = Objeto("Area");
		GameObject ninho = Em(Objeto("Ninho"), 0f, 0f, 4f);
		Em(Objeto("Ponto", ninho.transform), -1.5f, 0f, 5f);
		Em(Objeto("Ponto", ninho.transform), 1.5f, 0f, 5f);
		Em(Objeto("Ponto", ninho.transform), 0f, 0f, 6.5f);
		Ninho_Presas ninhoPresas = ninho.AddComponent<Ninho_Presas>();
		ninhoPresas.tempoMaximo = 4f;
		ninhoPresas.area = area.transform;
		ninhoPresas.presaModelo = Engine.Prefab(Presa);

		Colisor<Collider>(Em(Objeto("Erva", null, "Erva"), 4f, 0f, 0f), 1f, true);

		GameObject borboleta = Em(Objeto("Borboleta"), -3f, 1f, 2f);
		IA_Borboleta voo = borboleta.AddComponent<IA_Borboleta>();
		voo.pontosDest = new[] { Em(Objeto("Flor"), -4f, 1f, 3f).transform, Em(Objeto("Flor"), -2f, 1f, 5f).transform };
		voo.ninho = Em(Objeto("Colmeia"), -5f, 1f, 6f).transform;

		GameObject zona = Em(Objeto("ZonaObjetos"), 0f, 0f, -4f);
		Colisor<Collider>(zona, 1f, true);
		zona.AddComponent<AbrirCenas>().cenaNome = CenaObjetos;
		zona.AddComponent<ObjetosControle>().enabled = false;

		GameObject arbusto = Em(Objeto("Arbusto"), 6f, 0f, 6f);
		arbusto.AddComponent<Renderer>();
		arbusto.AddComponent<Controle_Renderes>().area = area.transform;

		Em(Objeto("Destino", null, "pDest"), 10f, 0f, 10f);
		Em(Objeto("Destino", null, "pDest"), 10f, 0f, 20f);
		Em(Objeto("Destino", null, "pDest"), 20f, 0f, 15f);
		GameObject andarilho = Em(Objeto("Andarilho"), 12f, 0f, 12f);
		andarilho.AddComponent<NavMeshAgent>();
		andarilho.AddComponent<Navegar>();
	}

	private static void Animador(Animator animador)
	{
		animador.SetInteger("AnimacaoChave", 0);
		animador.SetBool("Correndo", false);
	}

	private static GameObject Presa()
	{
		GameObject presa = Objeto("Rato");
		presa.AddComponent<Renderer>();
		IA_Presas ia = presa.AddComponent<IA_Presas>();
		ia.distanciaFulga = 2.5f;
		ia.pontosPorCaptura = 10;
		ia.tempoMaxPorPonto = 3f;
		presa.AddComponent<Animation>();
		Colisor<Collider>(presa, 0.1f, true);
		presa.AddComponent<CapturarPresas>().pontosPorCaptura = 5;
		presa.AddComponent<Controle_Renderes>();
		return presa;
	}

	/// <summary>A model: a root with Animator and collider, its first child the mesh.</summary>
	private static GameObject ModeloJogador(string nome)
	{
		GameObject modelo = Objeto(nome);
		Animador(modelo.AddComponent<Animator>());
		Colisor<Collider>(modelo, 0.2f, false);
		Objeto("Mesh", modelo.transform).AddComponent<Renderer>();
		return modelo;
	}

	/// <summary>
	/// MP1 (jogador 1 is the local rig) or MP2 (jogador 2 is): the local rig, named "Player", and
	/// the connected rig whose body follows the other player. The raccoon starts at the origin, the
	/// dog 8 behind it.
	/// </summary>
	private static GameObject Jogadores(string nome, int local)
	{
		GameObject raiz = Objeto(nome);
		Object[] guaxinins = Enumerable.Range(1, 3).Select(i => (Object)ModeloJogador("Guaxinim" + i)).ToArray();
		Object[] caes = Enumerable.Range(1, 2).Select(i => (Object)ModeloJogador("Cao" + i)).ToArray();
		Texture[] pelagens = Texturas("pelagem", 3);
		Texture[] pelos = Texturas("pelo", 2);

		GameObject rig = Objeto("Player", raiz.transform, "Controle");
		GameObject corpo = Em(Objeto("Corpo", rig.transform, "Player"), 0f, 0f, local == 1 ? 0f : -8f);
		EscolherGato gato = rig.AddComponent<EscolherGato>();
		controleMovimento movimento = rig.AddComponent<controleMovimento>();
		rig.AddComponent<GanharPonto>();
		PlayerPosicao posicao = rig.AddComponent<PlayerPosicao>();
		Colisor<CharacterController>(corpo, 0.5f, false);
		GameObject luz = Objeto("LuzVermelha", corpo.transform);
		luz.AddComponent<Light>().intensity = 0f;
		ErvaDosGatos erva = corpo.AddComponent<ErvaDosGatos>();
		erva.luzVermelha = luz;
		erva.smooth = 2f;
		erva.intensidadeMaxima = 8f;
		corpo.AddComponent<CapturarPresas>().gato = true;

		movimento.pPosition = corpo.transform;
		movimento.joystickPosicao = Objeto("Joystick", rig.transform).transform;
		movimento.botaoPular = Objeto("BotaoPular", rig.transform);
		movimento.botaoPular.AddComponent<GUITexture>();
		movimento.botaoCorrer = Objeto("BotaoCorrer", rig.transform);
		movimento.botaoCorrer.AddComponent<GUITexture>();
		movimento.botaoCorrer.AddComponent<GUIText>();
		movimento.materialEspecial = Material("Especial");
		movimento.tempoMaximoEsp = 5;
		movimento.tempoEsperaEsp = 15;

		GameObject conectado = Objeto("PlayerConectado", raiz.transform);
		GameObject corpoConectado = Em(Objeto("CorpoConectado", conectado.transform), 0f, 0f, local == 1 ? -8f : 0f);
		EscolherGato gatoConectado = conectado.AddComponent<EscolherGato>();
		Animador_MP animador = conectado.AddComponent<Animador_MP>();
		animador.materialPlayConect = Material("Conectado");
		PlayerPosicao posicaoConectado = conectado.AddComponent<PlayerPosicao>();
		if (local == 1)
		{
			corpoConectado.tag = "Cachorro";
			Colisor<Collider>(corpoConectado, 0.4f, true);
		}

		foreach (EscolherGato escolha in new[] { gato, gatoConectado })
		{
			escolha.modelos = guaxinins;
			escolha.texturas = pelagens;
			escolha.modelos2 = caes;
			escolha.texturas2 = pelos;
			escolha.textura = Material("Pelagem");
			escolha.correcaoAltura = 0.1f;
		}
		gato.gatoParent = posicao.pPosition = posicao.playerModel = corpo.transform;
		gatoConectado.gatoParent = posicaoConectado.pPosition = posicaoConectado.playerModel = corpoConectado.transform;

		MP_Mundo mundo = raiz.AddComponent<MP_Mundo>();
		mundo.jogador1 = (local == 1 ? rig : conectado).transform;
		mundo.jogador2 = (local == 1 ? conectado : rig).transform;
		return raiz;
	}

	private static void FimDeJogo()
	{
		GameOver fim = Objeto("GameOver").AddComponent<GameOver>();
		fim.cenaSkin = Pele("Cena");
		fim.normalSkin = Pele("Normal");
		fim.estrelasTexturas = Texturas("estrelas", 4);
		fim.fotoCenaTexturas = Texturas("mapa", 9);
	}
}
