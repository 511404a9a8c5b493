/*
 * Tests the GoogleNetwork library on its own: each test builds a small scene with a
 * NetworkManager, a scene object with transform sync and a registered player prefab, then talks to
 * a second player in the same room through ParDaSala. Hospedar and Entrar decide which side hosts,
 * Dados and Surgir build the messages that player sends, and the lists filled by the manager's
 * events record what arrived. Rodar polls for up to 5 s. Dispose closes the second player when
 * xUnit disposes the test object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleNetwork;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// GoogleNetwork's public calls between this process and a raw player on the room stand-in, in a
/// scene of the library's parts: a NetworkManager, a scene identity and a registered player prefab.
/// </summary>
public class RedeTeste : IDisposable
{
	/// <summary>
	/// These are rebuilt by Cena each time the scene loads.
	/// </summary>
	private NetworkManager gerente;
	private GameObject bandeira;
	private GameObject modelo;
	private GameObject semRegistro;
	/// <summary>
	/// The event lists belong to the test object, so they survive a scene reload in Abrir and must
	/// be cleared by hand when a test reloads.
	/// </summary>
	private readonly List<NetworkData> recebidas = new List<NetworkData>();
	private readonly List<NetworkState> estados = new List<NetworkState>();
	private readonly List<string> saidas = new List<string>();
	/// <summary>
	/// Counts host-left events.
	/// </summary>
	private int donoSaiu;
	/// <summary>
	/// Null until a test makes the other player; Dispose checks for that.
	/// </summary>
	private ParDaSala par;

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with its own scene and room.
	/// </summary>
	public RedeTeste() { Abrir(); }

	/// <summary>A fresh start on the scene, in a room port of its own.</summary>
	private void Abrir()
	{
		Auxiliar.Limpar();
		OutroJogador.NovaSala();
		// Cena runs when Rede loads and builds the manager, the flag and the two prefabs.
		Engine.RegisterScene("Rede", Cena);
		Application.LoadLevel("Rede");
		Engine.Frame();
		Engine.Frame();
	}

	public void Dispose() { if (par != null) par.Dispose(); }

	/// <summary>
	/// Sets an event field on the manager by name and returns that same event, so a listener can be
	/// chained onto it.
	/// </summary>
	private static T Evento<T>(NetworkManager alvo, string campo, T evento) { Cenas.Definir(alvo, campo, evento); return evento; }

	/// <summary>
	/// Builds a player that syncs transform and animation and can attack its own Dog category
	/// within radius 2, so two copies near each other can hit one another.
	/// </summary>
	private static GameObject Jogador(string nome)
	{
		var jogador = new GameObject(nome) { tag = "Character" };
		jogador.AddComponent<NetworkTransformSync>();
		Animator animador = jogador.GetComponent<Animator>() ?? jogador.AddComponent<Animator>();
		animador.SetFloat("Velocidade", 0f);
		animador.SetBool("Correndo", false);
		jogador.AddComponent<NetworkAnimationSync>();
		PlayerController controle = jogador.AddComponent<PlayerController>();
		controle.playerConfiguration.Point = jogador.transform;
		controle.playerConfiguration.Radius = 2f;
		controle.playerConfiguration.Category = PlayerController.PlayerCategory.Dog;
		controle.playerConfiguration.attackableCategories.Add(PlayerController.PlayerCategory.Dog);
		jogador.AddComponent<Collider>().radius = 0.5f;
		// userControllers holds a Light, so the tests can tell whether local-only components stay
		// on a copy owned by the other player.
		Cenas.Definir(controle, "userControllers", new Component[] { jogador.AddComponent<Light>() });
		return jogador;
	}

	private void Cena()
	{
		gerente = new GameObject("NetworkManager").AddComponent<NetworkManager>();
		Evento(gerente, "onReceiveMessage", new NetworkMessageEvent()).AddListener(recebidas.Add);
		Evento(gerente, "onChangeState", new NetworkStateEvent()).AddListener(estados.Add);
		Evento(gerente, "onPeerDisconnected", new StringEvent()).AddListener(saidas.Add);
		// onHostLeftRoom is recorded only as a count.
		Evento(gerente, "onHostLeftRoom", new UnityEvent()).AddListener(() => donoSaiu++);
		bandeira = new GameObject("Bandeira");
		bandeira.AddComponent<NetworkTransformSync>();
		// Only this prefab is registered; the Intruso prefab is kept out on purpose to test the
		// warning for unregistered spawns.
		modelo = Engine.Prefab(() => Jogador("Jogador"));
		semRegistro = Engine.Prefab(() => Jogador("Intruso"));
		Cenas.Definir(gerente, "registeredNetObjects", new List<GameObject> { modelo });
	}

	/// <summary>
	/// 5 s is the limit for every network wait in this class.
	/// </summary>
	private static bool Rodar(Func<bool> condicao) { return Partida.Ate(condicao, 5f); }

	/// <summary>This side hosts; the raw player joins.</summary>
	private void Hospedar()
	{
		// The other player only joins once this side is waiting, so this side is host with id p1.
		gerente.CreateQuickGame(1);
		Assert.True(Rodar(() => estados.Contains(NetworkState.WaintingForPlayers)));
		par = ParDaSala.Entrar();
		Assert.True(Rodar(() => NetworkManager.GetNetworkState == NetworkState.Connected));
	}

	/// <summary>The raw player hosts; this side joins.</summary>
	private void Entrar()
	{
		// The other player opens the room first, so this side joins as p2.
		par = ParDaSala.Hospedar();
		gerente.CreateQuickGame(1);
		Assert.True(Rodar(() => NetworkManager.GetNetworkState == NetworkState.Connected && par.Ligado));
	}

	private static NetworkData Dados(object valor, string jogador, MessageType tipo = MessageType.Message, string chave = null)
	{
		return new NetworkData(valor) { playerID = jogador, messageType = tipo, key = chave };
	}

	/// <summary>A spawn as a peer sends it: the prefab's place in the registered list, or the scene identity's place in the scene.</summary>
	private static NetworkData Surgir(int lugar, string jogador, int id, Vector3 posicao, bool naCena)
	{
		var surgir = new NetworkManager.SpawnMessage(lugar, id, posicao, Quaternion.identity, Vector3.one, naCena);
		return Dados(surgir, jogador, MessageType.InstantiateGO);
	}

	[Fact]
	public void MensagensEEstadosSeguemASala()
	{
		// Outside a room, sending only logs a warning, and the server id reads "-1".
		Assert.Contains("Need is in room", Auxiliar.Avisos(() => gerente.SendNetworkMessage("fora da sala")));
		Assert.False(NetworkManager.IsHost);
		Assert.Equal("-1", NetworkManager.ServerID);

		Hospedar();
		Assert.True(NetworkManager.IsHost);
		Assert.Equal("p1", NetworkManager.ServerID);
		Assert.Equal("p1", NetworkManager.ClientID);
		Assert.Equal(NetworkState.Connected, estados.Last());
		gerente.SendNetworkMessage("Ok;3");
		gerente.SendNetworkMessage(42, false);
		// The other player reads messages in the order sent, so the text comes before the number.
		NetworkData texto = par.Receber(d => d.messageType == MessageType.Message);
		Assert.Equal("Ok;3", texto.value);
		Assert.Equal("p1", texto.playerID);
		Assert.Equal(42, par.Receber(d => d.messageType == MessageType.Message).value);

		// The list is sent before the string, so once the string has arrived the list has had its
		// chance and must not be in the received list.
		par.Enviar(Dados(new List<int> { 7 }, "p2"));
		par.Enviar(Dados("montado", "p2"));
		Assert.True(Rodar(() => recebidas.Any(d => "montado".Equals(d.value))));
		Assert.DoesNotContain(recebidas, d => d.value is List<int>);
	}

	[Fact]
	public void QuemEntraNaoEhDono()
	{
		Entrar();
		Assert.False(NetworkManager.IsHost);
		Assert.Equal("p1", NetworkManager.ServerID);
		Assert.Equal("p2", NetworkManager.ClientID);
	}

	[Fact]
	public void IdentidadesDaCenaNascemComOsMesmosIds()
	{
		// Outside a room the scene's sync object stays inactive even when set active.
		bandeira.SetActive(true);
		Assert.False(bandeira.activeSelf);

		Hospedar();
		NetworkIdentity identidade = bandeira.GetComponent<NetworkIdentity>();
		Assert.True(bandeira.activeSelf);
		Assert.True(identidade.IsServer());
		Assert.True(identidade.IsLocalPlayer());
		// Hosting activates the scene identity and announces it as in-scene with id 0, meaning its
		// place in the scene, not a prefab index.
		NetworkData aviso = par.Receber(d => d.messageType == MessageType.InstantiateGO);
		var surgir = (NetworkManager.SpawnMessage)aviso.value;
		Assert.True(surgir.objectIsInScene);
		Assert.Equal(0, surgir.prefabID);
		Assert.Equal(identidade.Id(), surgir.netoworkIdentityID);
	}

	[Fact]
	public void QuemEntraRecebeAsIdentidadesDoDono()
	{
		Entrar();
		Assert.False(bandeira.activeSelf);
		// The host's announcement of scene identity 0 with id 7 activates the flag here with that
		// id, owned by p1 and not local.
		par.Enviar(Surgir(0, "p1", 7, Vector3.zero, true));
		Assert.True(Rodar(() => bandeira.activeSelf));
		NetworkIdentity identidade = bandeira.GetComponent<NetworkIdentity>();
		Assert.Equal(7, identidade.Id());
		Assert.Equal("p1", identidade.PlayerID());
		Assert.False(identidade.IsLocalPlayer());
	}

	/// <summary>
	/// Picks the one character with this name and ownership; Single throws if there are none or
	/// several.
	/// </summary>
	private GameObject Copia(string nome, bool local)
	{
		return GameObject.FindGameObjectsWithTag("Character").Single(g => g.name == nome && g.GetComponent<NetworkIdentity>().IsLocalPlayer() == local);
	}

	[Fact]
	public void SurgirNosDoisLados()
	{
		Hospedar();
		gerente.SpawnOnNetwork(modelo, new Vector3(1f, 0f, 2f), Quaternion.identity, Vector3.one);
		GameObject meu = Copia("Jogador(Clone)", true);
		Assert.Equal(new Vector3(1f, 0f, 2f), meu.transform.position);
		Assert.NotNull(meu.GetComponent<Light>());
		// The flag's in-scene announcement is skipped, so only the prefab spawn is read; prefab
		// index 0 is the registered model.
		var surgir = (NetworkManager.SpawnMessage)par.Receber(d => d.messageType == MessageType.InstantiateGO && !((NetworkManager.SpawnMessage)d.value).objectIsInScene).value;
		Assert.Equal(0, surgir.prefabID);
		Assert.Equal(meu.GetComponent<NetworkIdentity>().Id(), surgir.netoworkIdentityID);

		// A spawn from p2 with id 9 makes a second, remote copy of the same prefab.
		par.Enviar(Surgir(0, "p2", 9, new Vector3(3f, 0f, 0f), false));
		Assert.True(Rodar(() => GameObject.FindGameObjectsWithTag("Character").Length == 2));
		GameObject dele = Copia("Jogador(Clone)", false);
		Assert.Equal("p2", dele.GetComponent<NetworkIdentity>().PlayerID());
		Assert.Equal(9, dele.GetComponent<NetworkIdentity>().Id());
		// After one frame the remote copy has lost its Light, while the local one keeps it.
		Engine.Frame();
		Assert.Null(dele.GetComponent<Light>());

		// An unregistered prefab only warns, and the character count stays at 2.
		Assert.Contains("Prefab is not registered", Auxiliar.Avisos(() => gerente.SpawnOnNetwork(semRegistro)));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Character").Length);
	}

	[Fact]
	public void PosicaoEAnimacaoSincronizam()
	{
		Hospedar();
		gerente.SpawnOnNetwork(modelo, Vector3.zero, Quaternion.identity, Vector3.one);
		GameObject meu = Copia("Jogador(Clone)", true);
		meu.transform.position = new Vector3(4f, 0f, 1f);
		meu.GetComponent<Animator>().SetBool("Correndo", true);
		// Behaviour 0 carries position, rotation and scale as float arrays; the filter waits for
		// the message whose first position value is 4.
		NetworkData posicao = par.Receber(d => d.messageType == MessageType.NetworkBehaviourMessage && ((NetworkIdentity.NetworkBehaviourMessage)d.value).networkBehaviourID == 0
			&& ((float[][])((NetworkIdentity.NetworkBehaviourMessage)d.value).data)[0][0] == 4f);
		Assert.NotNull(posicao);
		NetworkData animacao = par.Receber(d => d.messageType == MessageType.NetworkBehaviourMessage && ((NetworkIdentity.NetworkBehaviourMessage)d.value).networkBehaviourID == 1);
		// Behaviour messages are keyed by the target identity's id as text.
		Assert.Equal(meu.GetComponent<NetworkIdentity>().Id().ToString(), animacao.key);

		par.Enviar(Surgir(0, "p2", 9, Vector3.zero, false));
		Assert.True(Rodar(() => GameObject.FindGameObjectsWithTag("Character").Length == 2));
		GameObject dele = Copia("Jogador(Clone)", false);
		// Three arrays: position (6,0,0), rotation as four values, and scale 2.
		float[][] vetores = { new[] { 6f, 0f, 0f }, new[] { 0f, 0f, 0f, 1f }, new[] { 2f, 2f, 2f } };
		par.Enviar(Dados(new NetworkIdentity.NetworkBehaviourMessage(0, vetores), "p2", MessageType.NetworkBehaviourMessage, "9"));
		var animado = (NetworkIdentity.NetworkBehaviourMessage)animacao.value;
		// The animation data this side sent earlier is sent back for copy 9, so the remote
		// animator should end up with Correndo set.
		par.Enviar(Dados(new NetworkIdentity.NetworkBehaviourMessage(1, animado.data), "p2", MessageType.NetworkBehaviourMessage, "9"));
		// A string body cannot be read as behaviour data: it gives an unexpected format warning,
		// and the valid messages around it still apply.
		par.Enviar(Dados("lixo", "p2", MessageType.NetworkBehaviourMessage, "9"));
		string avisos = Auxiliar.Avisos(() => Assert.True(Rodar(() => dele.transform.position.x > 5.9f && dele.transform.localScale.x > 1.9f)));
		Assert.Contains("unexpected format", avisos);
		Assert.True(dele.GetComponent<Animator>().GetBool("Correndo"));
	}

	[Fact]
	public void AtaqueSomaAteOMaximoEDestroiNosDoisLados()
	{
		Hospedar();
		gerente.SpawnOnNetwork(modelo, new Vector3(5f, 0f, 0f), Quaternion.identity, Vector3.one);
		par.Enviar(Surgir(0, "p2", 9, new Vector3(6f, 0f, 0f), false));
		Assert.True(Rodar(() => GameObject.FindGameObjectsWithTag("Character").Length == 2));
		GameObject meu = Copia("Jogador(Clone)", true);

		meu.GetComponent<PlayerController>().Atack();
		// The attack on copy 9, which stands 1 unit away, is sent as a Hit through behaviour 2,
		// the PlayerController.
		NetworkData golpe = par.Receber(d => d.messageType == MessageType.NetworkBehaviourMessage && d.key == "9");
		var mensagem = (NetworkIdentity.NetworkBehaviourMessage)golpe.value;
		Assert.Equal(2, mensagem.networkBehaviourID);
		Assert.Equal(PlayerController.PlayerControllerMessage.PlayerControllerMessageType.Hit, ((PlayerController.PlayerControllerMessage)mensagem.data).GetMessageType());

		string meuId = meu.GetComponent<NetworkIdentity>().Id().ToString();
		var acerto = new PlayerController.PlayerControllerMessage(PlayerController.PlayerControllerMessage.PlayerControllerMessageType.Hit, 25);
		// Three hits of 25 add up to 75 and the local copy survives them; the fourth brings it to
		// 100 and destroys it here, and the destroy is sent to the other player with its id.
		for (int i = 0; i < 3; i++) par.Enviar(Dados(new NetworkIdentity.NetworkBehaviourMessage(2, acerto), "p1", MessageType.NetworkBehaviourMessage, meuId));
		// Thirty frames with 5 ms sleeps give the three hits time to arrive before checking that
		// the copy still exists.
		for (int i = 0; i < 30; i++) { Engine.Frame(); System.Threading.Thread.Sleep(5); }
		// A Unity object turns false once destroyed, so this asserts the copy is still alive.
		Assert.True(meu);
		par.Enviar(Dados(new NetworkIdentity.NetworkBehaviourMessage(2, acerto), "p1", MessageType.NetworkBehaviourMessage, meuId));
		Assert.True(Rodar(() => !meu));
		Assert.Equal(meuId, par.Receber(d => d.messageType == MessageType.DestroyGO).key);
	}

	[Fact]
	public void DestruirESairDaSala()
	{
		Hospedar();
		gerente.SpawnOnNetwork(modelo, Vector3.zero, Quaternion.identity, Vector3.one);
		gerente.SpawnOnNetwork(modelo, Vector3.one, Quaternion.identity, Vector3.one);
		par.Enviar(Surgir(0, "p2", 9, Vector3.zero, false));
		Assert.True(Rodar(() => GameObject.FindGameObjectsWithTag("Character").Length == 3));
		GameObject[] meus = GameObject.FindGameObjectsWithTag("Character").Where(g => g.GetComponent<NetworkIdentity>().IsLocalPlayer()).ToArray();

		// Destroying an identity removes it here after a frame and sends a destroy keyed by its
		// id.
		gerente.DestroyGameObjectOnNetwork(meus[0].GetComponent<NetworkIdentity>());
		Engine.Frame();
		Assert.False(meus[0]);
		Assert.Equal(meus[0].GetComponent<NetworkIdentity>().Id().ToString(), par.Receber(d => d.messageType == MessageType.DestroyGO).key);

		// Destroying all of p2's objects leaves only this side's second copy.
		gerente.DestroyAllPlayerGameObjects("p2");
		Engine.Frame();
		Assert.Single(GameObject.FindGameObjectsWithTag("Character"));

		// Leaving the room destroys the remaining spawned copy, but the scene flag stays,
		// inactive, with its id reset to -1.
		gerente.LeaveTheRoom();
		Assert.True(Rodar(() => NetworkManager.GetNetworkState == NetworkState.Disconnected));
		Engine.Frame();
		Assert.False(meus[1]);
		Assert.True(bandeira);
		Assert.False(bandeira.activeSelf);
		Assert.Equal(-1, bandeira.GetComponent<NetworkIdentity>().Id());

		par.Dispose();
		// Hosting again must register only the flag, so nothing from the old room is left in the
		// registry.
		Hospedar();
		var registro = Auxiliar.Campo<Dictionary<string, List<NetworkIdentity>>>(gerente, "clientsGameObjects");
		Assert.Equal(new[] { bandeira.GetComponent<NetworkIdentity>() }, registro.Values.SelectMany(l => l));
	}

	[Fact]
	public void SaidaDoOutroEDoDono()
	{
		// When the joiner leaves, its id is reported and host-left is not raised.
		Hospedar();
		par.Dispose();
		Assert.True(Rodar(() => saidas.Contains("p2")));
		Assert.Equal(0, donoSaiu);

		// Abrir reloads the scene, but saidas is this object's list and would still hold p2.
		Abrir();
		saidas.Clear();
		Entrar();
		par.Dispose();
		Assert.True(Rodar(() => saidas.Contains("p1")));
		// When the host leaves, its id p1 is reported and host-left fires once.
		Assert.Equal(1, donoSaiu);
	}

	[Fact]
	public void SairDaContaESalaComConvite()
	{
		// After signing out, a room made through the invitation screen still has to reach
		// Connected once the other player joins.
		gerente.SignoutGoogle();
		gerente.CreateGameWithInvitationScreen(1);
		Assert.True(Rodar(() => estados.Contains(NetworkState.WaintingForPlayers)));
		par = ParDaSala.Entrar();
		Assert.True(Rodar(() => NetworkManager.GetNetworkState == NetworkState.Connected));
	}
}
