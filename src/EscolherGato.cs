/*
 * Builds the visible cat model under gatoParent for a player object, then removes this component.
 * Start builds the local object named Player from Estatico.indiceModelo and
 * Estatico.indiceTexturas. Player 1 takes modelos/texturas and player 2 takes modelos2/texturas2,
 * and the Animator, model and mesh go to controleMovimento. MontarPlayers builds the other
 * player's cat from given indices with the opposite sets and hands the parts to Animador_MP.
 */
using UnityEngine;

public class EscolherGato : MonoBehaviour {
	private GameObject gato;
	public Object[] modelos;
	public Texture[] texturas;
	public Object[] modelos2;
	public Texture[] texturas2;
	public Material textura;
	public Transform gatoParent;
	public GameObject[] predadores;
	public float correcaoAltura;
	
	// Use this for initialization
	void Start () {
		// Any object not named Player is destroyed when Estatico.multiplayer is false; otherwise
		// Start leaves it unchanged.
		if(gameObject.name != "Player"){
			if(!Estatico.multiplayer){
				Destroy(gameObject);
				Debug.Log ("Multiplayer desabilitado, Prefab Player conectado destruido");
			}
		}else{
			if (Estatico.jogador == 1) {
				Debug.Log ("(Player1)Montagem iniciada");
				// The as cast gives null when the chosen modelos entry is not a GameObject,
				// because the array holds plain Objects.
				gato = Instantiate (modelos [Estatico.indiceModelo]) as GameObject;
				Debug.Log ("(Player1)Modelo instanciado");
				// The model's first child is treated as the mesh that receives the material and
				// layer 8.
				Transform gatoMesh = gato.transform.GetChild (0);
				gatoMesh.GetComponent<Renderer> ().material = textura;
				textura.mainTexture = texturas [Estatico.indiceTexturas];
				gato.transform.SetParent (gatoParent);
				GetComponent<controleMovimento> ().gato = gato;
				GetComponent<controleMovimento> ().anim = gato.GetComponent<Animator> ();
				Debug.Log ("(Player1)Animator capturado");
				gato.tag = "Gato";
				gatoMesh.gameObject.layer = 8;
				// After parenting, the model sits correcaoAltura below gatoParent: parent y 1.0
				// with correcaoAltura 0.3 gives y 0.7, with x and z unchanged.
				gato.transform.position = new Vector3 (gatoParent.position [0], gatoParent.position [1] - correcaoAltura, gatoParent.position [2]);
				GetComponent<controleMovimento>().gatoMesh = gatoMesh.gameObject;
				Debug.Log ("(Player1)Modelo montado, destruindo component(EscolherGato)");
				// Only single-player unpauses here; controleMovimento.Update moves nothing while
				// Estatico.pausado is true.
				if(!Estatico.multiplayer){
					Estatico.pausado = false;
				}
				Destroy (gameObject.GetComponent ("EscolherGato"));
			} else {
				Debug.Log ("(Player2)Montagem iniciada");
				// Player 2 follows the same steps with the second model and texture sets, but
				// leaves Estatico.pausado untouched.
				gato = Instantiate (modelos2 [Estatico.indiceModelo]) as GameObject;
				Debug.Log ("(Player2)Modelo instanciado");
				Transform gatoMesh = gato.transform.GetChild (0);
				gatoMesh.GetComponent<Renderer> ().material = textura;
				textura.mainTexture = texturas2 [Estatico.indiceTexturas];
				gato.transform.SetParent (gatoParent);
				GetComponent<controleMovimento> ().gato = gato;
				GetComponent<controleMovimento> ().anim = gato.GetComponent<Animator> ();
				Debug.Log ("(Player2)Animator capturado");
				gato.tag = "Gato";
				gatoMesh.gameObject.layer = 8;
				gato.transform.position = new Vector3 (gatoParent.position [0], gatoParent.position [1] - correcaoAltura, gatoParent.position [2]);
				GetComponent<controleMovimento>().gatoMesh = gatoMesh.gameObject;
				Debug.Log ("(Player2)Modelo montado, destruindo component(EscolherGato)");
				Destroy (gameObject.GetComponent ("EscolherGato"));
			}
		}
	}
	/// <summary>
	/// Switches Animador_MP on through ligado and tags the model PlayerConectado instead of Gato;
	/// otherwise the steps match Start.
	/// </summary>
	public void MontarPlayers(int indiceModelo, int indiceTextura){
		if (Estatico.jogador == 1) {
			Debug.Log ("(Player1Conectado)Montagem iniciada");
			gato = Instantiate (modelos2 [indiceModelo]) as GameObject;
			Debug.Log ("(Player1Conectado)Modelo instanciado");
			Transform gatoMesh = gato.transform.GetChild (0);
			gatoMesh.GetComponent<Renderer> ().material = textura;
			textura.mainTexture = texturas2 [indiceTextura];
			gato.transform.SetParent (gatoParent);
			GetComponent<Animador_MP> ().anim = gato.GetComponent<Animator> ();
			Debug.Log ("(Player1Conectado)Animator capturado, ligando animador");
			GetComponent<Animador_MP>().ligado = true;
			gato.tag = "PlayerConectado";
			gatoMesh.gameObject.layer = 8;
			gato.transform.position = new Vector3 (gatoParent.position [0], gatoParent.position [1] - correcaoAltura, gatoParent.position [2]);
			GetComponent<Animador_MP>().gatoMesh = gatoMesh.gameObject;
			GetComponent<Animador_MP>().materialNormal = textura;
			Debug.Log ("(Player1Conectado)Modelo montado, destruindo component(EscolherGato)");
			Destroy (gameObject.GetComponent ("EscolherGato"));
		} else {
			Debug.Log ("(Player2Conectado)Montagem iniciada");
			gato = Instantiate (modelos [indiceModelo]) as GameObject;
			Debug.Log ("(Player2Conectado)Modelo instanciado");
			Transform gatoMesh = gato.transform.GetChild (0);
			gatoMesh.GetComponent<Renderer> ().material = textura;
			textura.mainTexture = texturas [indiceTextura];
			gato.transform.SetParent (gatoParent);
			GetComponent<Animador_MP> ().anim = gato.GetComponent<Animator> ();
			Debug.Log ("(Player2Conectado)Animator capturado, ligando animador");
			GetComponent<Animador_MP>().ligado = true;
			gato.tag = "PlayerConectado";
			gatoMesh.gameObject.layer = 8;
			gato.transform.position = new Vector3 (gatoParent.position [0], gatoParent.position [1] - correcaoAltura, gatoParent.position [2]);
			GetComponent<Animador_MP>().gatoMesh = gatoMesh.gameObject;
			GetComponent<Animador_MP>().materialNormal = textura;
			Debug.Log ("(Player2Conectado)Modelo montado, destruindo component(EscolherGato)");
			Debug.Log ("(Player2Conectado)Posiçao: "+ gato.transform.position.ToString ());
			Debug.Log ("(Player2Conectado)MeshPosiçao: "+ gatoMesh.transform.position.ToString ());
			// Only the player 2 branch stores the mesh in Estatico.gatoSumido.
			Estatico.gatoSumido = gatoMesh;
			Destroy (gameObject.GetComponent ("EscolherGato"));
		}
	}
}
