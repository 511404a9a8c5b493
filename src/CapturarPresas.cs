/*
 * Handles contacts for plain prey, gato and cachorro objects on player one's side: a cat touching
 * prey scores and removes the prey, while a dog contact ends the game as a loss and sends a
 * GameOver network message.
 */
using UnityEngine;

public class CapturarPresas : MonoBehaviour {

	public int pontosPorCaptura;

	public bool gato;
	public bool cachorro;

	// Use this for initialization
	void Start () {
	// Start runs once per instance, so an inspector value of 5 awards 10 per capture.
	pontosPorCaptura = pontosPorCaptura*2;
		if (Estatico.jogador == 2){
			Destroy(this.gameObject.GetComponent<CapturarPresas>());
		}
		if (!gato && !cachorro){
			// Random.value lies in 0..1, so sorte lies in 0..80 and plain prey are removed with
			// chance 30/80, about 37.5%.
			float sorte = Random.value*80;
			if (sorte > 50){
				Destroy(this.gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider colisor)
	{
		// Only player one decides scores and game over; player two also drops this component in
		// Start.
		if (Estatico.jogador == 1){
			if (colisor.tag == "Cachorro" && !cachorro){
				PontuacaoControle.gameover = true;
				Estatico.vencedor = false;

				GoogleNetwork.NetworkManager.singleton.SendNetworkMessage("GameOver;"+Estatico.vencedor);
			}
			if (!gato && colisor.tag == "Gato")
			{
				if (!cachorro)
				{
                    GameObject controle = GameObject.FindGameObjectWithTag("Controle");
                    Estatico.pontos += pontosPorCaptura;
                    Estatico.presas++;

                    controle.GetComponent<GanharPonto>().ligado = true;
                    controle.GetComponent<GanharPonto>().pontos = pontosPorCaptura;

                    Destroy(this.gameObject);
				}
				else
				{
                    PontuacaoControle.gameover = true;
                    Estatico.vencedor = false;
                    
                    GoogleNetwork.NetworkManager.singleton.SendNetworkMessage("GameOver;"+Estatico.vencedor);
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
