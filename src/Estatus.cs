using UnityEngine;

/// <summary>
/// Holds porcentagemPresas for the inspector; its callbacks do nothing.
/// </summary>
public class Estatus : MonoBehaviour {

	public float porcentagemPresas;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void OnGUI () {
	
	}
}
