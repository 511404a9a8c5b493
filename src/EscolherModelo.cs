/*
 * Shows one model out of a set, with a chosen texture. escolher works on modelos/texturas and
 * escolher2 on modelos2/texturas2. Both wrap out-of-range indices and write the corrected index
 * back to MenuInicial and Estatico, so the next pick starts from it.
 */
using UnityEngine;

public class EscolherModelo : MonoBehaviour {
	public GameObject[] modelos;
	public Texture[] texturas;
	public GameObject[] modelos2;
	public Texture[] texturas2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Any negative index becomes the last one and any index past the end becomes 0. With 4 models,
	/// -1 gives 3 and 4 gives 0. Texture and model indices wrap independently.
	/// </summary>
	public void escolher(int indiceModelo, int indiceTextura){
		if (indiceTextura < 0) {
			GetComponent<MenuInicial> ().indiceTextura = texturas.Length - 1;
			indiceTextura = texturas.Length - 1;
			Estatico.indiceTexturas = texturas.Length - 1;
		}
		if (indiceModelo < 0) {
			GetComponent<MenuInicial> ().indiceModelo = modelos.Length - 1;
			indiceModelo = modelos.Length - 1;
			Estatico.indiceModelo = modelos.Length - 1;
		}
		if (indiceModelo > modelos.Length -1) {
			GetComponent<MenuInicial> ().indiceModelo = 0;
			indiceModelo = 0;
			Estatico.indiceModelo = 0;
		}
		if (indiceTextura > texturas.Length -1) {
			GetComponent<MenuInicial> ().indiceTextura = 0;
			indiceTextura = 0;
			Estatico.indiceTexturas = 0;
		}
		// Every other model's Renderer is disabled so only the selected one shows, and only it
		// gets the texture. Models are compared by reference, so an object listed twice is shown
		// for either of its indices.
		foreach(GameObject meshO in modelos){
			if (meshO != modelos [indiceModelo]) {
				meshO.GetComponent<Renderer> ().enabled = false;
			} else {
				meshO.GetComponent<Renderer> ().enabled = true;
				meshO.GetComponent<Renderer> ().material.mainTexture = texturas [indiceTextura];
			}
		}
	}
	public void escolher2(int indiceModelo, int indiceTextura){
		if (indiceTextura < 0) {
			GetComponent<MenuInicial> ().indiceTextura = texturas2.Length - 1;
			indiceTextura = texturas2.Length - 1;
			Estatico.indiceTexturas = texturas2.Length - 1;
		}
		if (indiceModelo < 0) {
			GetComponent<MenuInicial> ().indiceModelo = modelos2.Length - 1;
			indiceModelo = modelos2.Length - 1;
			Estatico.indiceModelo = modelos2.Length - 1;
		}
		if (indiceModelo > modelos2.Length -1) {
			GetComponent<MenuInicial> ().indiceModelo = 0;
			indiceModelo = 0;
			Estatico.indiceModelo = 0;
		}
		if (indiceTextura > texturas2.Length -1) {
			GetComponent<MenuInicial> ().indiceTextura = 0;
			indiceTextura = 0;
			Estatico.indiceTexturas = 0;
		}
		foreach(GameObject meshO in modelos2){
			if (meshO != modelos2 [indiceModelo]) {
				meshO.GetComponent<Renderer> ().enabled = false;
			} else {
				meshO.GetComponent<Renderer> ().enabled = true;
				meshO.GetComponent<Renderer> ().material.mainTexture = texturas2 [indiceTextura];
			}
		}
	}
}
