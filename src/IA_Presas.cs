/*
 * Prey behaviour that wanders between random waypoints, stopping at each one for a random time.
 * Each frame it measures its distance to the player cat, or to both cats in cooperative mode.
 * Within 0.35 units it is captured: it adds points and a catch to Estatico and destroys itself. A
 * cat that is inside the flight radius, within 60 degrees of the prey's facing, not special and
 * with no collider in between sends it fleeing to the nest at double speed. In multiplayer, setup
 * moves from Start into Update until Estatico holds the player objects.
 */
using UnityEngine;

public class IA_Presas : MonoBehaviour {

	private Transform gato;
    private Transform gato2;
    public GameObject controlePlayer;
    public GameObject controlePlayer2;
    public float distanciaFulga;
    public int pontosPorCaptura;
    public float vel;
	public Transform ninho;
	private int estadoChave;
    private bool jogadorNaFrente;
    public Transform[] pontosDest;
	private Transform pontoDest;
    private float tempo;
    public float tempoMaxPorPonto;

	private enum estado{Andando, parado, fugindo}
    private bool esperandoSync;

	// Use this for initialization
	void Start () {
	    // In multiplayer the player objects may not exist yet at Start, so Update finishes setup
	    // later.
	    if(Estatico.multiplayer)
        {
            esperandoSync = true;
            
        }
        else
        {
            vel = 1.0f;
            estadoChave = (int)estado.Andando;
            // Every point is equally likely.
            int chave = Random.Range(0, pontosDest.Length);
            pontoDest = pontosDest[chave];
            // Single player finds the cat and its controller by tag, overwriting any
            // inspector-assigned controller.
            gato = GameObject.FindGameObjectWithTag("Gato").transform;
            controlePlayer = GameObject.FindGameObjectWithTag("Controle");
        }		
	}
	
	// Update is called once per frame
	void Update () {
        if(esperandoSync)
        {
            if(Estatico.modCooperative)
            {
                // Player 1's transform comes from the PlayerPosicao component on
                // Estatico.jogador1, and player 2's from the same component on Estatico.jogador2.
                if(Estatico.jogador2)
                {
                    controlePlayer = Estatico.jogador1;
                    gato = Estatico.jogador1.GetComponent<PlayerPosicao>().pPosition;
                    controlePlayer2 = Estatico.jogador2;
                    gato2 = Estatico.jogador2.GetComponent<PlayerPosicao>().pPosition;
                }
                
                // Cooperative setup finishes only once the second player's position is found, and
                // then sets out for a waypoint as in the other modes.
                if (gato2)
                {
                    vel = 1.0f;
                    estadoChave = (int)estado.Andando;
                    pontoDest = pontosDest[Random.Range(0, pontosDest.Length)];
                    esperandoSync = false;
                }
            }
            // Duel setup needs nothing from Estatico's player objects, so it finishes on the first
            // frame of waiting.
            if(Estatico.modDuel)
            {
                vel = 1.0f;
                estadoChave = (int)estado.Andando;
                int chave = Random.Range(0, pontosDest.Length);
                pontoDest = pontosDest[chave];
                gato = GameObject.FindGameObjectWithTag("Gato").transform;
                controlePlayer = GameObject.FindGameObjectWithTag("Controle");
                esperandoSync = false;
            }
        }
        else
        {
            // In cooperative mode both players are tested for capture and flight.
            if (Estatico.modCooperative)
            {
                ModCooperativeDistJogadores();
            }
            else
            {
                DistanciaJogador();
            }
            // Nothing in this class sets a state other than fugindo once it is set, so a fleeing
            // prey keeps fleeing until it reaches the nest.
            if (estadoChave != (int)estado.fugindo)
            {
                Despreocupado();
            }
            else
            {
                Fugir();
            }
            // Movement sits inside this check, so unlike a flying creature that drifts, a paused
            // prey stands still while pontoDest is null.
            if (pontoDest)
            {
                Vector3 destino = pontoDest.position - transform.position;
                transform.rotation = Quaternion.LookRotation(destino);
                if (estadoChave == (int)estado.fugindo)
                {
                    transform.Translate(0f, 0f, vel * 2f * Time.deltaTime);
                }
                else
                {
                    transform.Translate(0f, 0f, vel * Time.deltaTime);
                }

            }
        }

	}

    /// <summary>
    /// Handles the single-cat capture and flight test. It runs only while distance is under
    /// distanciaFulga, so both checks are skipped for cats farther away.
    /// </summary>
    private void DistanciaJogador()
    {
        float distanciaPosicao = Vector3.Distance(transform.position, gato.position);
        if (distanciaPosicao < distanciaFulga)
        {
            // Destroy takes effect at the end of the frame, so the flight test below still runs
            // after a capture.
            if(distanciaPosicao <= 0.35)
            {
                Estatico.pontos += pontosPorCaptura;
                Estatico.presas++;
                // The GanharPonto component on the player controller is switched on and given the
                // points just earned.
                controlePlayer.GetComponent<GanharPonto>().ligado = true;
                controlePlayer.GetComponent<GanharPonto>().pontos = pontosPorCaptura;
                Destroy(gameObject);
            }
            // Linecast is true when any collider lies on the segment to the cat, and flight
            // requires it to be false.
            bool pontoVisao = Physics.Linecast(transform.position, gato.position);

            Vector3 posicaoJogadorAlvo = gato.position - transform.position;
            Quaternion rotacao = Quaternion.LookRotation(posicaoJogadorAlvo);
            // This is the angle between the prey's current facing and the direction to the cat.
            // For example, a cat directly behind gives 180 degrees and does not trigger flight.
            float angRotacao = Quaternion.Angle(transform.rotation, rotacao);
            if (angRotacao < 60.0f && !controlePlayer.GetComponent<controleMovimento>().especial && !pontoVisao)
            {
                estadoChave = (int)estado.fugindo;
            }
        }
    }

    /// <summary>
    /// Runs the same test for each of the two cats in turn, so either one can capture the prey or
    /// scare it. Points from either capture go to the shared Estatico totals.
    /// </summary>
    private void ModCooperativeDistJogadores()
    {
        //Jogador 1
        float distanciaPosicao = Vector3.Distance(transform.position, gato.position);
        if (distanciaPosicao < distanciaFulga)
        {
            if (distanciaPosicao <= 0.35)
            {
                Estatico.pontos += pontosPorCaptura;
                Estatico.presas++;
                controlePlayer.GetComponent<GanharPonto>().ligado = true;
                controlePlayer.GetComponent<GanharPonto>().pontos = pontosPorCaptura;
                Destroy(gameObject);
            }
            bool pontoVisao = Physics.Linecast(transform.position, gato.position);

            Vector3 posicaoJogadorAlvo = gato.position - transform.position;
            Quaternion rotacao = Quaternion.LookRotation(posicaoJogadorAlvo);
            float angRotacao = Quaternion.Angle(transform.rotation, rotacao);
            if (angRotacao < 60.0f && !controlePlayer.GetComponent<controleMovimento>().especial && !pontoVisao)
            {
                estadoChave = (int)estado.fugindo;
            }
        }
        //Jogador 2
        float distanciaPosicao2 = Vector3.Distance(transform.position, gato2.position);
        if (distanciaPosicao2 < distanciaFulga)
        {
            if (distanciaPosicao2 <= 0.35)
            {
                Estatico.pontos += pontosPorCaptura;
                Estatico.presas++;
                // The gain shown here is set on controlePlayer, the same controller used for
                // player 1's capture.
                controlePlayer.GetComponent<GanharPonto>().ligado = true;
                controlePlayer.GetComponent<GanharPonto>().pontos = pontosPorCaptura;
                Destroy(gameObject);
            }
            bool pontoVisao2 = Physics.Linecast(transform.position, gato2.position);

            Vector3 posicaoJogadorAlvo = gato2.position - transform.position;
            Quaternion rotacao = Quaternion.LookRotation(posicaoJogadorAlvo);
            float angRotacao = Quaternion.Angle(transform.rotation, rotacao);
            // Player 2's special flag is read from Animador_MP on its own controller, while player
            // 1's comes from controleMovimento.
            if (angRotacao < 60.0f && !controlePlayer2.GetComponent<Animador_MP>().especial && !pontoVisao2)
            {
                estadoChave = (int)estado.fugindo;

            }
        }
    }

	/// <summary>
	/// Advances the wander cycle. A pause that has ended picks a new waypoint and walks again, and
	/// reaching a waypoint starts a pause. Both checks can run in one call.
	/// </summary>
	private void Despreocupado(){
		if(estadoChave == (int)estado.parado){
			if(tempo <= 0){
				int chave = Random.Range(0, pontosDest.Length);
				pontoDest = pontosDest[chave];
				estadoChave = (int)estado.Andando;
			}else{
				tempo -= 1 * Time.deltaTime;
			}
		}
        if (estadoChave == (int)estado.Andando)
        {
            // CrossFade is requested every frame, which keeps the walk animation playing.
            GetComponent<Animation>().CrossFade("Walk");
            float distanciaPosicao = Vector3.Distance(transform.position, pontoDest.position);
			if(distanciaPosicao < 0.5f){
				pontoDest = null;
                // The pause is a random fraction of tempoMaxPorPonto; for example, 0.5 times 8
                // gives 4 seconds.
                tempo = Random.value * tempoMaxPorPonto;
				estadoChave = (int)estado.parado;
			}
		}
	}

    /// <summary>
    /// Retargets the nest every frame. Update then turns the prey toward it and moves it at twice
    /// vel.
    /// </summary>
    private void Fugir()
    {
        GetComponent<Animation>().CrossFade("Walk");
        pontoDest = ninho;
        float distanciaPosicao = Vector3.Distance(transform.position, pontoDest.position);
        if (distanciaPosicao < 0.5f)
        {
            Destroy(gameObject);
        }
    }
}
