/*
 * Moves a flying creature forward along its facing each frame while turning it toward a randomly
 * chosen waypoint. On arrival it pauses for a random time of up to 10 seconds, then picks a new
 * waypoint. In the sumindo state it heads for the nest at double speed and destroys itself once
 * within 0.5 units.
 */
using UnityEngine;

public class IA_Borboleta : MonoBehaviour {

    public int pontosPorCaptura;
    public float vel;
	public Transform ninho;
	private int estadoChave;
	public Transform[] pontosDest;
	private Transform pontoDest;
    private float tempo;

	private enum estado{ativa, parada, sumindo}

	// Use this for initialization
	void Start () {
        // The inspector value of vel is overwritten here, so speed always starts at 1.
        vel = 1.0f;
		estadoChave = (int)estado.ativa;
		// Every point is equally likely.
		int chave = Random.Range(0, pontosDest.Length);
		pontoDest = pontosDest[chave];		
	}
	
	// Update is called once per frame
	void Update () {
        
		if(estadoChave==(int)estado.sumindo)
        {
            transform.Translate(0f, 0f, vel * 2f * Time.deltaTime);
            Sumir();
        }
        else
        {
            transform.Translate(0f, 0f, vel * Time.deltaTime);
            Despreocupado();
            
        }					
		// pontoDest is null during a pause, so the creature stops turning but Translate above
		// keeps it drifting along its last heading.
		if(pontoDest)
        {
            Vector3 destino = pontoDest.position - transform.position;
            transform.rotation = Quaternion.LookRotation(destino);
        }
	}

	private void Despreocupado(){
		if(estadoChave == (int)estado.parada){
			if(tempo <= 0){
				int chave = Random.Range(0, pontosDest.Length);
				pontoDest = pontosDest[chave];
				estadoChave = (int)estado.ativa;
			}else{
				// The countdown is in seconds because it is scaled by frame time.
				tempo -= 1 * Time.deltaTime;
			}
		}
		if(estadoChave == (int)estado.ativa){

			float distanciaPosicao = Vector3.Distance(transform.position, pontoDest.position);
			if(distanciaPosicao < 0.5f){
				pontoDest = null;
				// Pause length is Random.value times 10 seconds; for example, a roll of 0.3 gives
				// a 3-second stop.
				tempo = Random.value * 10f;
				estadoChave = (int)estado.parada;
			}
		}
	}		

    private void Sumir()
    {
        pontoDest = ninho;
        float distanciaPosicao = Vector3.Distance(transform.position, pontoDest.position);
        if (distanciaPosicao < 0.5f)
        {
            Destroy(gameObject);
        }
    }
    
    }
