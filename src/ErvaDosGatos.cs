/*
 * Tracks an effect level, potencia, that rises while inside triggers tagged Erva, and drives a red
 * light from it. potencia grows by 3 per second there unless controleMovimento.estado is 1. After
 * leaving, it drops by 1 per second until reaching 0 returns the state to normal. Alterado eases
 * the light toward potencia while entorpecendo or alucinado above 60, and toward 0 in the other
 * states.
 */
using UnityEngine;

public class ErvaDosGatos : MonoBehaviour {
	private enum estados{
		normal,
		entorpecendo,
		alucinado,
		sarando,
	}
	private GameObject controle;
	public float smooth;
	public float intensidadeMaxima;
	private int estadoAtual;
	public float potencia;
	public Color fundoCamNormal;
	public Color fundoCamAlterado;
	public GameObject luzVermelha;
	// Use this for initialization
	void Start () {
		controle = GameObject.FindGameObjectWithTag("Controle");
	}
	
	// Update is called once per frame
	void Update () {
		// Clamping first keeps potencia within 0..100 before any later step reads it.
		potencia = Mathf.Clamp (potencia, 0, 100);
		if (potencia > 0) {
			Alterado();
		}
		// Decay runs only in alucinado or sarando. For example, potencia 61 drops below 60 after
		// about a second and switches to sarando, where Alterado eases the light toward 0.
		if (estadoAtual != (int)estados.normal && estadoAtual != (int)estados.entorpecendo) {
			potencia -= 1 * Time.deltaTime;
			if (potencia <= 60) {
				estadoAtual = (int)estados.sarando;
			}
			if (potencia <= 0) {
				potencia = 0;
				estadoAtual = (int)estados.normal;
			}
		}
		luzVermelha.GetComponent<Light> ().intensity = Mathf.Clamp (luzVermelha.GetComponent<Light> ().intensity, 0, intensidadeMaxima);
	}
	void Alterado(){
		if (estadoAtual == (int)estados.entorpecendo || estadoAtual == (int)estados.alucinado) {
			if (potencia > 60) {
				luzVermelha.GetComponent<Light> ().intensity = Mathf.Lerp (luzVermelha.GetComponent<Light> ().intensity, potencia, smooth * Time.deltaTime);
			}
		}else{
			luzVermelha.GetComponent<Light> ().intensity = Mathf.Lerp (luzVermelha.GetComponent<Light> ().intensity, 0, smooth * Time.deltaTime);
		}
	}
	void OnTriggerStay(Collider colisor){
		if(colisor.tag == "Erva" && controle.GetComponent<controleMovimento>().estado != 1){
			estadoAtual = (int)estados.entorpecendo;
			potencia += 3 * Time.deltaTime;
		}
	}
	void OnTriggerExit(Collider colisor){
		if(colisor.tag == "Erva"){
			if (potencia > 0) {
				if (potencia > 60) {
					estadoAtual = (int)estados.alucinado;
				} else {
					estadoAtual = (int)estados.sarando;
				}
			}
			if(controle.GetComponent<controleMovimento>().estado != 1){
				potencia += 3 * Time.deltaTime;
			}
		}
	}
}
