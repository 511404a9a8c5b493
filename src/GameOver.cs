/*
 * Runs the game-over screen. In single player, Start grades the round from 0 to 3 stars by
 * comparing the elapsed time with the map's time. It saves the stars and unlocks the next map in
 * the PlayerPrefs "Mapas" string, then puts the star and map pictures into the skin. In
 * multiplayer it picks a win, lose or disconnected text instead. Update polls the static msgBT for
 * "Restart" or "Resetar", and OnGUI draws the screen and a Menu button.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public GameObject titulo;
	public GameObject pontuacao;
	public GameObject recorde;
	/// <summary>
	/// This is static so that other code can post a command. Update clears it before acting, so
	/// each command runs once.
	/// </summary>
	public static string msgBT;

	public Texture2D[] estrelasTexturas;
	public Texture2D[] fotoCenaTexturas;
	/// <summary>
	/// Holds the star grade from 0 to 3 and is also used as the index into estrelasTexturas, so
	/// that array needs at least four entries.
	/// </summary>
	private int estralaIndice;

	public GameObject estrelasImg;

	public GUISkin cenaSkin;
	public GUISkin normalSkin;

	private string estado;

	private bool multPlayerModDuel;

	// Use this for initialization
	void Start () {
	
		if(Estatico.multiplayer == false)
		{

			NetworkListener.cena = 2;


			// For example, with tempoMapa 60, tempo 20 gives 3 stars, 45 gives 2 and 70 gives 1.
			// Missing both the score and the win gives 0.
			if(Estatico.pontos >= Estatico.pontosMapa || Estatico.vencedor)
			{

				if(Estatico.tempo < Estatico.tempoMapa)
				{
					if(Estatico.tempo < (Estatico.tempoMapa/2))
					{
						estralaIndice = 3;
					}
					else
					{
						estralaIndice = 2;
					}
					
				}
				else
				{
					estralaIndice = 1;
				}

			
			}
			else
			{

				estralaIndice = 0;

			}



			// Each ';'-separated entry has the form "index,unlocked,stars", as the writes below
			// show. mapaIndice selects the current entry.
			string[] mapasSplit = PlayerPrefs.GetString("Mapas").Split(';');

			
			
			string[] mapaAtual = mapasSplit[Estatico.mapaIndice].Split(',');

			

			if(estralaIndice > 0)
			{
				
				// The stored stars are only raised, never lowered.
				if(int.Parse(mapaAtual[2]) < estralaIndice)
				{
					mapasSplit[Estatico.mapaIndice] = Estatico.mapaIndice + ",true," + estralaIndice;
				}
				
				
				if(Estatico.mapaIndice + 1 < mapasSplit.Length)
				{
					string[] mapaSeguinte = mapasSplit[Estatico.mapaIndice + 1].Split(',');
					
					// The next map is unlocked with 0 stars only while it is still locked, so
					// stars it already earned are kept.
					if(mapaSeguinte[1] == "false")
					{
						
						mapasSplit[Estatico.mapaIndice + 1] = (Estatico.mapaIndice + 1) + ",true,0";
						
					}
				}

				
			}
			
			// The string is written back even when no entry changed.
			string novosMapas = string.Join(";", mapasSplit);
			
			PlayerPrefs.SetString("Mapas", novosMapas);



			cenaSkin.button.normal.background = estrelasTexturas[estralaIndice];
			cenaSkin.button.hover.background = estrelasTexturas[estralaIndice];
			cenaSkin.button.active.background = estrelasTexturas[estralaIndice];
			cenaSkin.button.focused.background = estrelasTexturas[estralaIndice];

			
			cenaSkin.box.normal.background = fotoCenaTexturas[Estatico.mapaIndice];
			cenaSkin.box.hover.background = fotoCenaTexturas[Estatico.mapaIndice];
			cenaSkin.box.active.background = fotoCenaTexturas[Estatico.mapaIndice];
			cenaSkin.box.focused.background = fotoCenaTexturas[Estatico.mapaIndice];

		}

		if(Estatico.multiplayer)
		{

			multPlayerModDuel = Estatico.modDuel;
			
			if(Estatico.conectado)
			{
				
				// In both slots the text depends on vencedor alone.
				if(Estatico.jogador == 1)
				{
					
					if(Estatico.vencedor)
					{
						
						estado = "WIN!!!";
						
					}
					else
					{
						
						estado = "Loser!!!";
						
					}
					
				}
				else if(Estatico.vencedor)
				{
					
					estado = "WIN!!!";
					
				}
				else
				{
					
					estado = "Loser!!!";
					
				}		
				
			}
			else
			{
				
				estado = "Disconnected!!!";
				
			}

		}




	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame. The message is emptied before the call so that the scene change
		// cannot repeat it.
		if(msgBT == "Restart")
		{

			msgBT = string.Empty;
			Estatico.restart();

		}

		if(msgBT == "Resetar")
		{

			msgBT = string.Empty;
			Estatico.resetar();
			
		}
	
	}



	void OnGUI () {


		GUI.skin = normalSkin;

		// Font sizes scale with the screen width. For example, a width of 1080 gives a button size
		// of 72 and a label size of 49.
		normalSkin.button.fontSize = Screen.width/15;
		normalSkin.label.fontSize = Screen.width/22;


		GUI.Box(new Rect(0f,0f, Screen.width, Screen.height) , string.Empty , "FundoPrincipal");
		
		GUI.Box(new Rect(0f, 0f , Screen.width , Screen.width/3) , string.Empty , "Titulo");



		// The star button and map picture are drawn except in duel mode. In single player
		// multPlayerModDuel stays false.
		if(multPlayerModDuel == false)
		{

			GUI.skin = cenaSkin;
			
			
			
			GUI.Box(new Rect(Screen.width/2 - Screen.width/7 , Screen.height/2.5f, Screen.width/3.5f, Screen.width/3.5f) , string.Empty);
			
			GUI.Button(new Rect(Screen.width/2 - Screen.width/7 , Screen.height/2.5f, Screen.width/3.5f, Screen.width/3.5f) , string.Empty);

			GUI.skin = normalSkin;

		}

				

		GUI.Label(new Rect(0f, Screen.height/2.5f, Screen.width, Screen.width/3.5f), estado, "Textos");



		if(multPlayerModDuel || Estatico.multiplayer == false)
		{
			GUI.Label(new Rect(0f, Screen.height/2.5f, Screen.width, Screen.width/3.5f), estado, "Textos");
		}
		
		
		
		// The button is a third of the screen wide, at the bottom right. When connected, it sends
		// "Resetar" over the network before resetting locally.
		if(GUI.Button(new Rect(Screen.width - 2 - Screen.width/3 , Screen.height - Screen.width/6, Screen.width/3, Screen.width/6), "Menu"))
		{

			if(Estatico.conectado)
			{
				GoogleNetwork.NetworkManager.singleton.SendNetworkMessage("Resetar");
			}
			Estatico.resetar();
			
		}

	}
}
