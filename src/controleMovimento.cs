/*
 * Drives the player's CharacterController from an on-screen joystick and touch buttons, and feeds
 * the Animator. estado holds a movement code (1 idle, 2 forward, 3 backward, 8 jump, 4–7 from
 * Teclado), and animacaoChave holds the animacaoEstado value sent as AnimacaoChave. Input is read
 * only while grounded, but gravity and Move run every unpaused frame, so a jump set in BotoesAcao
 * carries through the air. A boost swaps in materialEspecial and speeds movement until
 * tempoMaximoEsp, then the run button counts down to tempoEsperaEsp.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

public class controleMovimento : MonoBehaviour {
	public enum animacaoEstado{
		andando,
		andandoTras,
		correndo,
		comendo,
		dormindo,
		atacando,
		parado,
		pulando,
		brincando,
		esfregando,
		lambendoSe
	}

	private CharacterController controller;
	private float tempoEspecial;
	public bool especial;
	private bool especialUsado;
	public int tempoMaximoEsp;
	public int tempoEsperaEsp;
	float rotForce;
	public GameObject botaoPular;
	public GameObject botaoCorrer;
	/// <summary>
	/// Run button colour saved when the boost starts and restored once the wait ends.
	/// </summary>
	private Color botaoCorrerCor;
	private bool botaoCorrerApertado;
//player
	public int estado;
	public int animacaoChave;
	public bool correndo;
	public Material materialEspecial;
	/// <summary>
	/// Mesh material captured at boost start and put back when the boost time runs out.
	/// </summary>
	private Material materialNormal;
	public Transform pPosition;
	public Animator anim;
	public GameObject gato;
	public GameObject gatoMesh;
	private GameObject Comida;
	public Transform joystickPosicao;
	private float speed = 2f;
	public float jumpSpeed = 8f;
	private float gravity = 20f;
	private Vector3 moveDirection = Vector3.zero;
	private float rotVel = 120f;
	private float smooth = 8f;
	// Use this for initialization
	void Start () {	
//player
		estado = 1;
		animacaoChave = (int)animacaoEstado.parado;
		// Each button is a square Screen.height/7 pixels wide, 10 px from the right edge. At
		// 1920x1080 that is 154, with the run button at x 1756, y 174, above the jump button at y
		// 10.
		botaoCorrer.GetComponent<GUITexture> ().pixelInset = new Rect (Screen.width - 10 - Screen.height / 7, Screen.height / 7 + 20, Screen.height / 7, Screen.height / 7);
		botaoCorrer.GetComponent<GUIText> ().pixelOffset = new Vector2 (Screen.width - 10 -  Screen.height / 7 + Screen.height /15, Screen.height / 7 + 20 + Screen.height / 20);
		botaoCorrer.GetComponent<GUIText> ().fontSize = Screen.width / 18;
		botaoCorrer.GetComponent<GUIText> ().color = Color.black;
		botaoCorrer.GetComponent<GUIText> ().enabled = false;
		botaoPular.GetComponent<GUITexture> ().pixelInset = new Rect (Screen.width - 10 - Screen.height / 7, 10, Screen.height / 7, Screen.height / 7);
		Estatico.energia = 0;
		controller = pPosition.GetComponent<CharacterController> ();
		if (gato) {
			anim = gato.GetComponent<Animator>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!Estatico.pausado) {
			// In the air, moveDirection keeps its last grounded horizontal value and only gravity
			// changes it.
			if (controller.isGrounded){
				// Landing from a jump sends the idle key to the Animator at once.
				if (estado == 8){
					estado = 1;
					animacaoChave = (int)animacaoEstado.parado;
					if (anim != null) {
						anim.SetInteger("AnimacaoChave", animacaoChave);
					}
				}else{
					estado = 1;
					animacaoChave = (int)animacaoEstado.parado;
				}
				moveDirection = Vector3.zero;
				if (rotForce != 0) {
					rotForce = Mathf.Lerp (rotForce, 0, smooth * Time.deltaTime);
				}
				// Forward tilt or any turn counts as walking, and correndo switches on at a
				// joystick y of 0.5 or more. A negative y then overrides this to backward, and a
				// centred stick to idle.
				if (joystickPosicao.position.y > 0 || joystickPosicao.position.x != 0) {
					animacaoChave = (int)animacaoEstado.andando;
					estado = 2;
					if (joystickPosicao.position.y < 0.5){
						correndo = false;
					}else{
						correndo = true;
					}
				}
				if (joystickPosicao.position.y < 0) {
					animacaoChave = (int)animacaoEstado.andandoTras;
					estado = 3;
				}
				if (joystickPosicao.position.y == 0) {
					if (joystickPosicao.position.x == 0) {
						animacaoChave = (int)animacaoEstado.parado;
						estado = 1;					
					}
				}
				// Forward speed is joystick y times 2 in local space, then times speed 2, so y 0.5
				// gives 2 units per second before any boost.
				moveDirection [2] = joystickPosicao.position.y * 2;
				rotForce = joystickPosicao.position.x;
				moveDirection = pPosition.TransformDirection (moveDirection);
				moveDirection *= speed;
				pPosition.Rotate (0, rotForce * rotVel * Time.deltaTime, 0);
				// The boost shows its material and multiplies moveDirection by speed a second
				// time, so full tilt gives 8 instead of 4.
				if (especial) {
					if (Estatico.jogador == 1) {
						if (!Estatico.multiplayer) {
							gatoMesh.GetComponent<Renderer> ().material = materialEspecial;
						} else {
							gatoMesh.GetComponent<Renderer> ().material = materialEspecial;
						}
					} else {
						gatoMesh.GetComponent<Renderer> ().material = materialEspecial;
					}
					moveDirection *= speed;
				} 
				BotoesAcao();
			}
			// tempoEspecial counts seconds from use. At tempoMaximoEsp the boost ends and the
			// button turns faint red, showing tempoEsperaEsp minus elapsed time; at tempoEsperaEsp
			// everything resets. For example, values 5 and 15 give 5 s of boost, then a countdown
			// from 10.
			if (especialUsado) {
				tempoEspecial += 1 * Time.deltaTime;
				if (tempoEspecial >= tempoMaximoEsp) {
					botaoCorrer.GetComponent<GUIText> ().enabled = true;
					especial = false;
					gatoMesh.GetComponent<Renderer> ().material = materialNormal;
					botaoCorrer.GetComponent<GUITexture> ().color = new Color (Color.red.r, Color.red.g, Color.red.b, 0.15f);
					int saida = (int)(tempoEsperaEsp - tempoEspecial);
					botaoCorrer.GetComponent<GUIText> ().text = saida.ToString ();
					if (tempoEspecial >= tempoEsperaEsp) {
						botaoCorrer.GetComponent<GUIText> ().enabled = false;
						especialUsado = false;
						tempoEspecial = 0;
						botaoCorrer.GetComponent<GUITexture> ().color = botaoCorrerCor;
					}
				}
			}
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move (moveDirection * Time.deltaTime);
			if (anim != null) {
				anim.SetBool ("Correndo", correndo);
				anim.SetInteger ("AnimacaoChave", animacaoChave);
			}
		} else {
			if (anim) {
				anim.SetInteger("AnimacaoChave", (int)animacaoEstado.parado);
			}
		}
	}
	/// <summary>
	/// Maps keys to estado 2–7, then sets forward motion and eases rotForce toward ±1 or ±1.5. When
	/// several keys are held, later checks win.
	/// </summary>
	void Teclado(){
		if (Input.GetKey (KeyCode.UpArrow) || Input.GetKey (KeyCode.W)) {
			estado = 2;
			animacaoChave = (int)animacaoEstado.andando;
		}
		if (Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
			estado = 3;
			animacaoChave = (int)animacaoEstado.andandoTras;
		}
		if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey (KeyCode.D)) {
			estado = 4;
			animacaoChave = (int)animacaoEstado.andando;
		}
		if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.A)) {
			estado = 5;
			animacaoChave = (int)animacaoEstado.andando;
		}
		if (Input.GetKey (KeyCode.E)) {
			estado = 6;
			animacaoChave = (int)animacaoEstado.andando;
		}
		if (Input.GetKey (KeyCode.Q)) {
			estado = 7;
			animacaoChave = (int)animacaoEstado.andando;
		}

//movimento via estado
		if (estado == 2) {
			moveDirection [2] = 1;
		}
		if (estado == 3) {
			moveDirection [2] = -1;
		}
		if (estado == 4) {
			rotForce = Mathf.Lerp (rotForce, 1, smooth * Time.deltaTime);
		}
		if (estado == 5) {
			rotForce = Mathf.Lerp (rotForce, -1, smooth * Time.deltaTime);
		}
		if (estado == 6) {
			moveDirection [2] = 1;
			rotForce = Mathf.Lerp (rotForce, 1.5f, smooth * Time.deltaTime);
		}
		if (estado == 7) {
			moveDirection [2] = 1;
			rotForce = Mathf.Lerp (rotForce, -1.5f, smooth * Time.deltaTime);
		}
	}
	void BotoesAcao(){
		// Key A also starts the boost, but only when no boost or wait is running. It saves the
		// current material and button colour and copies the mesh texture onto materialEspecial so
		// the boosted look keeps the skin.
		if (Input.GetKey(KeyCode.A)){
			if(!especialUsado){
				especialUsado = true;
				especial = true;
				materialNormal = gatoMesh.GetComponent<Renderer>().material;
				materialEspecial.mainTexture = gatoMesh.GetComponent<Renderer>().material.mainTexture;
				botaoCorrerCor = botaoCorrer.GetComponent<GUITexture>().color;
				botaoCorrer.GetComponent<GUITexture>().color = Color.yellow;
			}
		}
		for (int i = 0; i < Input.touchCount; ++i) {
			Touch toque = Input.GetTouch(i);
			if (botaoPular.GetComponent<GUITexture> ().HitTest (toque.position)) {
				moveDirection.y = jumpSpeed;
				estado = 8;
				animacaoChave = (int)animacaoEstado.pulando;
			}
			if (botaoCorrer.GetComponent<GUITexture> ().HitTest (toque.position)) {
				// A run press registers on touch release and only while tempoEspecial is 0, that
				// is, outside any boost or wait.
				if(toque.phase == TouchPhase.Ended){
					if(tempoEspecial <= 0){
						botaoCorrerApertado = true;
					}
				}
				if(botaoCorrerApertado){
					if(!especialUsado){
						especialUsado = true;
						especial = true;
						materialNormal = gatoMesh.GetComponent<Renderer>().material;
						materialEspecial.mainTexture = gatoMesh.GetComponent<Renderer>().material.mainTexture;
						botaoCorrerCor = botaoCorrer.GetComponent<GUITexture>().color;
						botaoCorrer.GetComponent<GUITexture>().color = Color.yellow;
					}
					botaoCorrerApertado = false;
				}
			} 
		}
	}
}
