/*
 * Keeps a two-player match in step over the GoogleNetwork connection, at most about twenty passes
 * a second. In state 0 the players swap their model and texture indices, each builds the other's
 * character with EscolherGato, and both count down five seconds before unpausing. In state 1 each
 * side sends its own animation key, position, rotation and running flag, with player 1 also
 * sending its special flag, and applies the other side's latest message to the remote character.
 * Incoming text comes through the static result field, which NetworkListener fills, so each pass
 * sees only the newest message. A GameOver message in either direction ends the match through
 * Estatico.gameOver.
 */
using System;
using GoogleNetwork;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MP_Mundo : MonoBehaviour
{
    /// <summary>
    /// Seconds of play since the last message arrived; NetworkListener resets it to 0 on every
    /// message, and at 20 the room is left.
    /// </summary>
    public static float tempoUltimaMsg;

    /// <summary>
    /// Time.time of the last pass that got through the throttle in Update.
    /// </summary>
    private float lastSend;

	/// <summary>
	/// Outgoing state text, rebuilt from empty on each state-1 pass.
	/// </summary>
	private string msgEnviar = string.Empty;

	/// <summary>
	/// Latest message from the other player as raw text; empty means nothing to act on. A state
	/// message is not cleared after it is applied, so the same remote state is applied again on
	/// later passes until a newer message replaces it.
	/// </summary>
	public static string result = string.Empty;

	/// <summary>
	/// 0 while the handshake and countdown run, 1 once the match is live.
	/// </summary>
	private int estado;

	/// <summary>
	/// Player 1's object; player 1 drives it, and player 2 copies received state onto it.
	/// </summary>
	public Transform jogador1;

	/// <summary>
	/// Player 2's object; player 2 drives it, and player 1 copies received state onto it.
	/// </summary>
	public Transform jogador2;

	/// <summary>
	/// Set once this side has built the other's character and sent its own message, which moves
	/// state 0 into its countdown branch.
	/// </summary>
	private bool iniciados;

	/// <summary>
	/// Countdown in seconds before play starts; Start sets it to 5, and OnGUI shows it.
	/// </summary>
	private float tempoIniciar;

	private float sendRate = 0.05f;

	private void Awake()
	{
		// Outside multiplayer the component removes itself, so none of the syncing below runs.
		if (!Estatico.multiplayer)
		{
			UnityEngine.Object.Destroy(base.gameObject.GetComponent("MP_Mundo"));
		}
	}

	private void Start()
	{
		this.tempoIniciar = 5f;
		// Published through Estatico so other scripts can reach both player objects.
		Estatico.jogador1 = jogador1.gameObject;
		Estatico.jogador2 = jogador2.gameObject;
		// Clears any message and silence time left from earlier, so the handshake waits for a
		// fresh reply.
		MP_Mundo.result = string.Empty;
        tempoUltimaMsg = 0;
	}

	private void Update()
	{
        // This check runs on every frame, before the throttle, so a lost connection, including the
        // 20-second silence below, soon loads the GameOver scene.
        if (!Estatico.conectado)
        {
            SceneManager.LoadScene("GameOver");
        }

        // Throttles everything below to one pass per sendRate (0.05 s, about 20 per second);
        // frames in between return early, so the timers below advance by the time since the last
        // pass.
        float passo = Time.time - this.lastSend;
        if (this.lastSend + this.sendRate < Time.time)
		{
			this.lastSend = Time.time;
		}
		else
		{
			return;
		}
        if (this.estado == 0)
		{
			if (this.iniciados == false)
			{
				if (Estatico.jogador == 1)
				{
					// Until player 2 answers, player 1 resends "model;texture" on every pass; for
					// example, model 2 with texture 1 goes out as "2;1".
					if (MP_Mundo.result == string.Empty)
					{
                        NetworkManager.singleton.SendNetworkMessage(Estatico.indiceModelo + ";" + Estatico.indiceTexturas, true);
                        Debug.Log("Mensagem enviada (Indice e Modelo)");
					}
					else
					{
                        Debug.Log("Mensagem recebida");
                        string[] indices = MP_Mundo.result.Split(';');
                        Debug.Log("Organizando e enviando dados para script montar player");
                        // The reply is player 2's pair, so it builds jogador2; int.Parse throws if
                        // either part is not a whole number.
                        this.jogador2.GetComponent<EscolherGato>().MontarPlayers(int.Parse(indices[0]), int.Parse(indices[1]));
                        // Cleared so the pair is not read later as player 2's state message.
                        MP_Mundo.result = string.Empty;
                        // Tells player 2 that both characters are built, so player 2 can start its
                        // countdown.
                        NetworkManager.singleton.SendNetworkMessage("montado", true);
                        Debug.Log("Mensagem enviada (montado)");
                        this.iniciados = true;
					}
				}
				// Player 2 never sends first: it replies only after player 1's pair has arrived.
				if (Estatico.jogador == 2 & MP_Mundo.result != string.Empty)
				{
					Debug.Log("Mensagem recebida");
					string[] indices = MP_Mundo.result.Split(';');
                    Debug.Log("Organizando e enviando dados para script montar player");
					// Player 1's pair builds jogador1, and then player 2 answers once with its own
					// pair.
					this.jogador1.GetComponent<EscolherGato>().MontarPlayers(int.Parse(indices[0]), int.Parse(indices[1]));
					NetworkManager.singleton.SendNetworkMessage(Estatico.indiceModelo + ";" + Estatico.indiceTexturas, true);
                    Debug.Log("Mensagem enviada (Indice e Modelo)");
					this.iniciados = true;
					// Emptied so the countdown branch waits for a further message from player 1.
					MP_Mundo.result = string.Empty;
					Debug.Log("Aguardando mensagem do jogador1 (montado)");
				}
			}
			else
			{
				// Player 2's countdown runs only while a message is held in result; tempoIniciar
				// starts at 5 and drops by the time since the last pass.
				if (Estatico.jogador == 2 && MP_Mundo.result != string.Empty)
				{
					MenuInterno.player2Aguardando = true;
					// Each pass is just over 0.05 s apart, so the 5 seconds run out after about
					// 100 passes.
					this.tempoIniciar -= passo;
					if (this.tempoIniciar <= 0f)
					{
						MenuInterno.player2Aguardando = false;
						this.estado = 1;
						// "montado" is not a state message: player 1's first one may not be here yet.
						MP_Mundo.result = string.Empty;
						// Unpausing also lets MenuInterno drop its synchronizing cover.
						Estatico.pausado = false;
                        Debug.Log("Estado 1, Pause off");
                    }
                    Debug.Log("Mensagem recebida(Montado), mudando estado e despausando");
                }
				// Player 1 counts down from sending "montado", as player 2 does from receiving it,
				// so neither starts ahead.
				if (Estatico.jogador == 1)
				{
					// Counting starts on the pass after "montado" is sent, because iniciados was
					// only just set.
					this.tempoIniciar -= passo;
					if (this.tempoIniciar <= 0f)
					{
						Debug.Log("Bool da msg enviada (montado) ativado, mudando estado e despausando");
						this.estado = 1;
						Estatico.pausado = false;
						Debug.Log("Estado 1, Pause off");
					}
                }
            }
		}
        if (this.estado == 1)
        {
            // Each pass adds its elapsed time, so 20 seconds with no message at all reaches the
            // else branch.
            if (tempoUltimaMsg < 20f)
            {
                tempoUltimaMsg += passo;
            }
            else
            {
                // Leaving marks the connection lost, and the next Update then loads the GameOver
                // scene.
                NetworkManager.singleton.LeaveTheRoom();
                Estatico.conectado = false;
            }
            this.msgEnviar = string.Empty;
            if (Estatico.jogador == 1)
            {
                // After game over no more state is sent, but incoming messages are still read.
                if (!PontuacaoControle.gameover)
                {
                    this.msgEnviar = string.Empty;
                    // Player 1's message is "key;(x, y, z);(x, y, z, w);running;special;" at five
                    // decimals, for example "3;(1.00000, 0.50000, -2.00000);(0.00000, 0.70711,
                    // 0.00000, 0.70711);True;False;". The trailing ';' leaves an empty last field
                    // after Split.
                    this.msgEnviar = this.msgEnviar + this.jogador1.GetComponent<controleMovimento>().animacaoChave + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador1.GetComponent<PlayerPosicao>().playerModel.position.ToString("F5") + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador1.GetComponent<PlayerPosicao>().playerModel.rotation.ToString("F5") + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador1.GetComponent<controleMovimento>().correndo + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador1.GetComponent<controleMovimento>().especial + ";";

                    NetworkManager.singleton.SendNetworkMessage(this.msgEnviar, false);
                }
                // An empty result and "ok" are both skipped; any other text is read as a state or
                // GameOver message.
                if (MP_Mundo.result != string.Empty && MP_Mundo.result != "ok")
                {
                    string[] campos = MP_Mundo.result.Split(';');
                    if (campos[0] != "GameOver")
                    {
                        this.jogador2.GetComponent<Animador_MP>().animacaoChave = int.Parse(campos[0]);
                        // Player 2's message has no special flag, so only fields 0 to 3 are read
                        // here.
                        this.jogador2.GetComponent<Animador_MP>().correndo = bool.Parse(campos[3]);
                        // A position such as "(1.00000, 0.50000, -2.00000)" is cut after '(' and
                        // before ')', then split on ',' into three numbers; float.Parse accepts
                        // the space before the second and third.
                        string[] posicaoAposAbre = campos[1].Split('(');
                        string[] posicaoEntreParenteses = posicaoAposAbre[1].Split(')');
                        string[] posicaoEixos = posicaoEntreParenteses[0].Split(',');

                        float x = float.Parse(posicaoEixos[0]);
                        float y = float.Parse(posicaoEixos[1]);
                        float z = float.Parse(posicaoEixos[2]);

                        // The received position goes to pPosition, while outgoing positions are
                        // read from playerModel.
                        this.jogador2.GetComponent<PlayerPosicao>().pPosition.position = new Vector3(x, y, z);
                        
                        // Rotation is parsed the same way but has four parts, in Quaternion's x,
                        // y, z, w order.
                        string[] rotacaoAposAbre = campos[2].Split('(');
                        string[] rotacaoEntreParenteses = rotacaoAposAbre[1].Split(')');
                        string[] rotacaoEixos = rotacaoEntreParenteses[0].Split(',');

                        float x2 = float.Parse(rotacaoEixos[0]);
                        float y2 = float.Parse(rotacaoEixos[1]);
                        float z2 = float.Parse(rotacaoEixos[2]);
                        float w2 = float.Parse(rotacaoEixos[3]);
                        
                        this.jogador2.GetComponent<PlayerPosicao>().pPosition.rotation = new Quaternion(x2, y2, z2, w2);
                    }
                    else
                    {
                        // Player 2 answers a GameOver with "GameOver;" plus its time, and player 1
                        // uses that time for the end screen. Player 2's own quit sends
                        // "GameOver;True" instead: true means player 1 is the winner.
                        bool vencedor1;
                        // "True" or "False" from a quit parse as a bool; a time such as "42.5"
                        // does not, so it is kept as the final time.
                        if (bool.TryParse(campos[1], out vencedor1))
                        {
                            PontuacaoControle.gameover = true;
                            Estatico.vencedor = vencedor1;
                        }
                        else
                        {
                            Estatico.tempo = float.Parse(campos[1]);
                        }
                        Estatico.gameOver();
                    }
                }
            }
            if (Estatico.jogador == 2)
            {
                if (!PontuacaoControle.gameover)
                {
                    this.msgEnviar = string.Empty;
                    // Player 2 sends four fields, with no special flag, for example
                    // "3;(…);(…);True;".
                    this.msgEnviar = this.msgEnviar + this.jogador2.GetComponent<controleMovimento>().animacaoChave + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador2.GetComponent<PlayerPosicao>().playerModel.position.ToString("F5") + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador2.GetComponent<PlayerPosicao>().playerModel.rotation.ToString("F5") + ";";
                    this.msgEnviar = this.msgEnviar + this.jogador2.GetComponent<controleMovimento>().correndo + ";";
                    NetworkManager.singleton.SendNetworkMessage(this.msgEnviar, false);
                }
                if (MP_Mundo.result != string.Empty && MP_Mundo.result != "ok")
                {
                    string[] campos = MP_Mundo.result.Split(';');
                    if (campos[0] != "GameOver")
                    {
                        this.jogador1.GetComponent<Animador_MP>().animacaoChave = int.Parse(campos[0]);
                        this.jogador1.GetComponent<Animador_MP>().correndo = bool.Parse(campos[3]);
                        // Only player 1's message carries field 4, the special flag.
                        this.jogador1.GetComponent<Animador_MP>().especial = bool.Parse(campos[4]);
                        string[] posicaoAposAbre = campos[1].Split('(');
                        string[] posicaoEntreParenteses = posicaoAposAbre[1].Split(')');
                        string[] posicaoEixos = posicaoEntreParenteses[0].Split(',');
                        
                        float x = float.Parse(posicaoEixos[0]);
                        float y = float.Parse(posicaoEixos[1]);
                        float z = float.Parse(posicaoEixos[2]);
                        
                        this.jogador1.GetComponent<PlayerPosicao>().pPosition.position = new Vector3(x, y, z);
                        
                        string[] rotacaoAposAbre = campos[2].Split('(');
                        string[] rotacaoEntreParenteses = rotacaoAposAbre[1].Split(')');
                        string[] rotacaoEixos = rotacaoEntreParenteses[0].Split(',');
                       
                        float x2 = float.Parse(rotacaoEixos[0]);
                        float y2 = float.Parse(rotacaoEixos[1]);
                        float z2 = float.Parse(rotacaoEixos[2]);
                        float w2 = float.Parse(rotacaoEixos[3]);
                        
                        this.jogador1.GetComponent<PlayerPosicao>().pPosition.rotation = new Quaternion(x2, y2, z2, w2);
                    }
                    else
                    {
                        // Here only a bool is expected after GameOver; bool.Parse throws on
                        // anything else.
                        PontuacaoControle.gameover = true;
                        bool vencedor1 = bool.Parse(campos[1]);
                        // The flag says whether player 1 won, so it is inverted to mean whether
                        // player 2 won; when player 1 quits it sends False, and player 2 wins.
                        if (vencedor1)
                        {
                            Estatico.vencedor = false;
                        }
                        else
                        {
                            Estatico.vencedor = true;
                        }
                        NetworkManager.singleton.SendNetworkMessage("GameOver;" + Estatico.tempo, true);
                        Estatico.gameOver();
                    }
                }
            }
        }
    }

	private void OnGUI()
	{
        // The countdown shows only after this side has built the other's character and before play
        // starts.
        if (this.iniciados == true && this.estado == 0)
        {
            GUI.skin = Estatico.guiSkin;

            // The skin is shared, so this size holds until another OnGUI changes it.
            Estatico.guiSkin.label.fontSize = Screen.width / 12;

            // The cast cuts toward zero, so 4.7 s shows 4 and a small negative remainder shows 0;
            // the clamp keeps the figure between 0 and 6.
            int segundos = (int)this.tempoIniciar;
            segundos = Mathf.Clamp(segundos, 0, 6);
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), segundos.ToString());
        }
	}
}
