/*
 * Only the first Start while Estatico.propaganda is false sets that flag and creates one
 * Publicidade from intersticialId.
 */
using UnityEngine;

public class Controle_Banner : MonoBehaviour {
	private bool chave;
	private int cena;
	public string intersticialId = string.Empty;
	// Use this for initialization
	void Start () {
		if (Estatico.propaganda == false) {
			cena = Application.loadedLevel;
			Estatico.propaganda = true;
			Estatico.publicidade = new Publicidade(intersticialId);
		}
	}
}
