/*
 * Dog AI on a NavMeshAgent, built as a state machine. SortearEstado picks at random among sleeping
 * at the kennel, eating at the bowl, patrolling waypoints and resting in place. In every state but
 * sleeping, a player who is near, below AlturaEscape, in front, in clear line and not special
 * switches the dog to attacking. Each frame Update re-finds missing player references, passes
 * animacaoChave to the Animator, runs that check, runs the current state's method and sends
 * pDestino to the agent. With no lives left, reaching a player within 1 unit calls
 * Estatico.gameOver.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class IA_cao : MonoBehaviour {
	
	private bool sortearCaminho;
	public enum estado{dormindo, comendo, patrulhando, descançando, atacando}
	private float tempoEstado;
    private float tempoUltimoSono;
	public enum animacao{dormindo, comendo, andando, sentado, brincando, correndo}
	private float descancoChave;
	private float patrulhaPontos;
	private bool jogadorNaFrente;
	public GameObject[] pontosDestino;
	private Transform[] pDestinos;
	public Transform pDestino;
	private NavMeshAgent agent;
	public int estadoIndice;
    /// <summary>
    /// Players at or above this height cannot be attacked.
    /// </summary>
    private float AlturaEscape = 5.0f;
	public GameObject jogador1;
	public GameObject jogador2;
	private Transform jogadorAtacado;
	private bool multiplayer;
	public int animacaoChave;
	private float distanciaAtaque;
	public Transform tijelaComida;
	public Transform casinha;
	private float tempoDispersar;
	private GameObject controladorPlayer;
	private GameObject controladorPlayer2;
    private Animator animador;

	// Use this for initialization
	void Start ()
	{
		// Destroy is deferred, so the rest of Start still runs in duel mode.
		if(Estatico.modDuel){
			Destroy(gameObject);
		}
		distanciaAtaque = 10f;
		// Every parent's children are kept, each parent's own transform included.
		pDestinos = new Transform[0];
		foreach(GameObject destino in pontosDestino){
			pDestinos = pDestinos.Concat(destino.GetComponentsInChildren<Transform>()).ToArray();
		}
		// Waypoints named Tijela and Casinha become the bowl and the kennel. If several share a
		// name, the last one found wins.
		foreach (Transform objeto in pDestinos)
        {
			if(objeto.gameObject.name == "Tijela"){
				tijelaComida = objeto;
			}
			if(objeto.gameObject.name == "Casinha"){
				casinha = objeto;
			}
		}
        animador = GetComponent<Animator>();
        // This counter grows in seconds and sleep needs more than 240, so the first sleep can come
        // after 60 seconds of play.
        tempoUltimoSono = 180;
		agent = GetComponent<NavMeshAgent>();
		agent.speed = 0.7f;
		int chave = Random.Range(0, pDestinos.Length);
		pDestino = pDestinos[chave];
		multiplayer = Estatico.multiplayer;
		estadoIndice = (int)estado.patrulhando;
		sortearCaminho = true;
		animacaoChave = (int)animacao.andando;
		controladorPlayer = GameObject.FindGameObjectWithTag("Controle");

	}
	
	// Update is called once per frame
	void Update () {
		if(!controladorPlayer){
			controladorPlayer = GameObject.FindGameObjectWithTag("Controle");
		}
		if(!jogador1){
			jogador1 = GameObject.FindGameObjectWithTag("Player");
		}
		// Player 2's references are taken from Estatico once and are not refreshed while the game
		// is paused.
		if(Estatico.multiplayer && !Estatico.pausado){
			if(!jogador2){
				controladorPlayer2 = Estatico.jogador2;
				jogador2 = Estatico.jogador2.GetComponent<PlayerPosicao>().pPosition.gameObject;
			}
		}


		// Sent every frame, so the state methods only need to set the integer.
		animador.SetInteger("AnimacaoChave", animacaoChave);
        tempoUltimoSono += 1 * Time.deltaTime;
		DistanciaJogadores();
		if(estadoIndice == (int)estado.dormindo){
			Dormindo();
		}
		if(estadoIndice == (int)estado.comendo){
			Comendo();
		}
		if(estadoIndice == (int)estado.patrulhando){
			Patrulhando();
		}
		if(estadoIndice == (int)estado.atacando){
			Atacando();
		}
		if(estadoIndice == (int)estado.descançando){
			Descançando();
		}
		
		// Setting pDestino to the dog's own transform makes the agent target where it stands,
		// which holds it in place.
		agent.SetDestination(pDestino.position);
	}

	private void SortearEstado(){
		animacaoChave = (int)animacao.andando;
		sortearCaminho = true;
		patrulhaPontos = 0;
		agent.speed = 0.7f;
		tempoEstado = 0;
		descancoChave = 0;
		// The integer upper bound is exclusive, so one of the first four states is drawn with
		// equal chance and atacando never is.
		estadoIndice = Random.Range(0, (int)estado.atacando);

	}

	private void Dormindo(){
        // While sleep is not yet due, drawing the sleep state just redraws. For example, at 200
        // seconds since the last sleep it redraws at once.
        if(tempoUltimoSono > 240)
        {
            pDestino = casinha;
            // Heads there now, so hasPath below is about the kennel and not the last destination.
            agent.SetDestination(pDestino.position);
            // While walking to the kennel the sleep duration is re-rolled every frame, so the last
            // roll before arrival counts; for example a roll of 30 is clamped up to 50. The first
            // frame of the state always rolls, even with the dog already there.
            if (!agent.hasPath && tempoEstado != 0)
            {
                animacaoChave = (int)animacao.dormindo;
                tempoEstado -= 1 * Time.deltaTime;

                if (tempoEstado <= 0)
                {
                    // Resets the sleep clock, so the next sleep needs another 240 seconds.
                    tempoUltimoSono = 0;
                    SortearEstado();
                }
            }
            else
            {
                tempoEstado = Random.value * 120;
                tempoEstado = Mathf.Clamp(tempoEstado, 50, 120);
                animacaoChave = (int)animacao.andando;
            }
        }
        else
        {
            SortearEstado();
        }
	
	}

	private void Comendo(){
		pDestino = tijelaComida;
		agent.SetDestination(pDestino.position);
		// Same pattern as sleeping: while the dog walks to the bowl, the duration is re-rolled
		// every frame and clamped to 15 to 40 seconds.
		if(!agent.hasPath && tempoEstado != 0){
			animacaoChave = (int)animacao.comendo;
			tempoEstado -= 1 * Time.deltaTime;

			if(tempoEstado <= 0){
				SortearEstado();
			}
		}else{
			tempoEstado = Random.value*40;
			tempoEstado = Mathf.Clamp(tempoEstado, 15, 40);
			animacaoChave = (int)animacao.andando;
		}
	}

	private void Patrulhando(){
		// The waypoint count is a float from 0 to 5, and sortearCaminho stops it being re-rolled
		// until SortearEstado runs. For example, 2.7 counts down to 1.7, 0.7 and -0.3, giving
		// three waypoints before a new state.
		if(patrulhaPontos <= 0 && sortearCaminho){
			patrulhaPontos = Random.value*5;
			sortearCaminho = false;
			animacaoChave = (int)animacao.andando;
		}
		// With no path the dog has arrived, so it either takes another waypoint or ends the
		// patrol.
		if(!agent.hasPath){
			if(patrulhaPontos > 0){
				patrulhaPontos--;
				int chave = Random.Range(0, pDestinos.Length);
				sortearCaminho = false;
				pDestino = pDestinos[chave];

			}else{
				SortearEstado();
			}
		}
	}


	private void Descançando(){
		// The dog sits until fewer than 10 seconds remain, then plays. A roll of 18 gives 8
		// seconds sitting and 10 playing. A roll under 10 is clamped to 10, so the dog starts
		// playing on the next frame.
		pDestino = transform;
		// descancoChave makes the setup run once per rest; SortearEstado and the end of an attack
		// reset it.
		if(descancoChave == 0){
			tempoEstado = Random.value*25;
			tempoEstado = Mathf.Clamp(tempoEstado, 10, 25);
			descancoChave = 1;
			animacaoChave = (int)animacao.sentado;
		}
			tempoEstado -= 1 * Time.deltaTime;
			if(tempoEstado < 10){
				animacaoChave = (int)animacao.brincando;
				if(tempoEstado <= 0){
					SortearEstado();
				}
			}

		
	}

	/// <summary>
	/// Chooses whom to attack and decides whether to start, keep or stop an attack. A player in the
	/// special state counts as three times as far away. For example, player 1 at 4 units but
	/// special counts as 12, so player 2 at 6 units is targeted. Equal values favour player 1.
	/// </summary>
	private void DistanciaJogadores(){
		if(estadoIndice != (int)estado.dormindo){
			if(multiplayer){
				float distRobo1 = Vector3.Distance(transform.position, jogador1.transform.position);
				float distRobo2 = Vector3.Distance(transform.position, jogador2.transform.position);
				float distRoboP1 = distRobo1;
				float distRoboP2 = distRobo2;
				if(controladorPlayer.GetComponent<controleMovimento>().especial){
					distRoboP1 = distRobo1* 3;
				}
				if(controladorPlayer2.GetComponent<Animador_MP>().especial){
					distRoboP2 = distRobo2* 3;
				}
				float distRobo = 0;
				if(distRoboP1 > distRoboP2){
					jogadorAtacado = jogador2.transform;
					distRobo = distRoboP2;
				}else{
					jogadorAtacado = jogador1.transform;
					distRobo = distRoboP1;
				}
                bool pontoVisao = Physics.Linecast(transform.position, jogadorAtacado.position);
				
				Vector3 posicaoJogadorAlvo = jogadorAtacado.position - transform.position;
				Quaternion rotacao = Quaternion.LookRotation(posicaoJogadorAlvo);
				float angRotacao = Quaternion.Angle(transform.rotation, rotacao);
				// jogadorNaFrente is cleared only when the dog is not attacking, so an attack
				// continues after the player leaves the 90-degree cone.
				if(angRotacao < 90 && distRobo < distanciaAtaque){
					jogadorNaFrente = true;				
				}else if(estadoIndice != (int)estado.atacando){
					jogadorNaFrente = false;
				}
				// Players at or above AlturaEscape (5) cannot be attacked.
				// The special state that spares a player is the targeted player's own.
				if(distRobo<distanciaAtaque && jogadorAtacado.position.y < AlturaEscape && !pontoVisao && jogadorNaFrente && !(jogadorAtacado == jogador1.transform ? controladorPlayer.GetComponent<controleMovimento>().especial : controladorPlayer2.GetComponent<Animador_MP>().especial)){ 
						// Either player within 1 unit counts here, not just the one being chased.
						if(distRobo1 < 1 || distRobo2 < 1){
							if(Estatico.vidas <= 0){
								Estatico.gameOver();
							}
						}
						agent.speed = 4;
						estadoIndice = (int)estado.atacando;
						tempoDispersar += 1 * Time.deltaTime;
				}else if(estadoIndice == (int)estado.atacando){
					pDestino = transform;
					sortearCaminho = true;
					patrulhaPontos = 0;
					agent.speed = 0.7f;
					tempoEstado = 0;
					descancoChave = 0;
					estadoIndice = (int)estado.descançando;
					animacaoChave = (int)animacao.sentado;
				
				}
			
			}else{ 
				bool pontoVisao = Physics.Linecast(transform.position, jogador1.transform.position);
				float distRobo = Vector3.Distance(transform.position, jogador1.transform.position);
				jogadorAtacado = jogador1.transform;			


				Vector3 posicaoJogadorAlvo = jogadorAtacado.position - transform.position;
				Quaternion rotacao = Quaternion.LookRotation(posicaoJogadorAlvo);
				float angRotacao = Quaternion.Angle(transform.rotation, rotacao);
			
				// The single-player view cone is 75 degrees, narrower than the 90 degrees used in
				// multiplayer.
				if(angRotacao < 75.0f && distRobo < distanciaAtaque){
					jogadorNaFrente = true;				
				}else if(estadoIndice!=(int)estado.atacando){
					jogadorNaFrente = false;
				}
				if(distRobo < distanciaAtaque && jogadorAtacado.position.y < AlturaEscape && !pontoVisao && jogadorNaFrente && !controladorPlayer.GetComponent<controleMovimento>().especial){
						if(distRobo < 1 && Estatico.vidas <= 0){
							Estatico.gameOver();
						}
						agent.speed = 4;
						estadoIndice = (int)estado.atacando;
						tempoDispersar += 1 * Time.deltaTime;
						
				}else if(estadoIndice == (int)estado.atacando){
					pDestino = transform;
					sortearCaminho = true;
					patrulhaPontos = 0;
					agent.speed = 0.7f;
					tempoEstado = 0;
					descancoChave = 0;
					estadoIndice = (int)estado.descançando;
					animacaoChave = (int)animacao.sentado;
				}
				
			}
		}
		
	}


	private void Atacando(){
		// This stopping distance is kept afterwards and also applies to the other states.
		agent.stoppingDistance = 0.5f;
		animacaoChave = (int)animacao.correndo;

		pDestino = jogadorAtacado;
	}

}
