/*
 * Loads the scene named by cenaNome additively when a collider tagged Player enters this trigger,
 * shows a centered loading label meanwhile, then enables ObjetosControle and removes this
 * component.
 */
using UnityEngine;

public class AbrirCenas : MonoBehaviour {

	public string cenaNome;
	bool abrindoCena;
    // Use this for initialization
    void Start () {
	
	}

	void Update()
	{
		if (!Application.isLoadingLevel && abrindoCena)
		{
			GetComponent<ObjetosControle>().enabled = true;
			// Removing itself makes this hand-off happen only once.
			Destroy(this.gameObject.GetComponent("AbrirCenas"));
		}
	}

	void OnGUI()
	{ //carregando mapa
		if (Application.isLoadingLevel && abrindoCena)
		{
			GUI.Label(new Rect(Screen.width/2 - Screen.width/4, Screen.height/2 - Screen.height/4,Screen.width/2, Screen.height/2),"Carregando Objetos...");
		}
	}

	void OnTriggerEnter(Collider colisor)
	{
		if (colisor.tag == "Player")
		{
			abrindoCena = true;
			Application.LoadLevelAdditive(cenaNome);
		}
	}
}
