/*
 * Draws the in-game overlay with Unity's immediate-mode GUI: a MENU button that opens a quit
 * confirmation, a notice when the opponent is on the demo, a tip for the first single-player map,
 * and a full-screen "Synchronizing players..." cover. The cover stays up until Estatico.pausado
 * first becomes false, which Update latches into MPSincronizado. It is also hidden while MP_Mundo
 * raises player2Aguardando for player 2's countdown. Quitting in multiplayer tells the other side
 * who won before calling Estatico.gameOver.
 */
using UnityEngine;

public class MenuInterno : MonoBehaviour
{
	public float altura;

	public float largura;

	public bool configLigado;

	/// <summary>
	/// True while the quit confirmation is open; the MENU button flips it.
	/// </summary>
	private bool finalizar;

    /// <summary>
    /// Latched true the first time the game is unpaused, and never reset here.
    /// </summary>
    private bool MPSincronizado = false;

    /// <summary>
    /// Scroll offset shared by the demo notice and the tutorial box.
    /// </summary>
    private Vector2 scrollPosition;

    /// <summary>
    /// Raised by MP_Mundo while player 2 counts down, so the synchronizing cover does not hide the
    /// countdown.
    /// </summary>
    public static bool player2Aguardando = false;

    private bool tutorial = false;

    private void Start()
	{
        // The tip appears only in single-player, for player 1 on map 1.
        if(Estatico.multiplayer==false & Estatico.jogador == 1 & Estatico.mapaIndice == 1)
        {
            tutorial = true;
        }
        // Integer division drops the fractions: a 1080-pixel-tall screen gives 108.
        this.altura = Screen.height / 10;
		this.largura = Screen.width / 4;

        Estatico.publicidade.RequestInterstitial();

    }

    private void Update()
    {
        if (!MPSincronizado & Estatico.pausado == false)
        {
            MPSincronizado = true;
        }

    }

    private void OnGUI()
	{
		// Font sizes on the shared skin are set again on each call because MP_Mundo and the
		// dialogs below change them; at 1920 wide, buttons get 76 and labels 87.
		GUI.skin = Estatico.guiSkin;
        Estatico.guiSkin.button.fontSize = Screen.width / 25;
        Estatico.guiSkin.label.fontSize = Screen.width / 22;

		// The button is width/6 wide and width/12 tall, 10 px in from the right edge: at 1920
		// wide, 320 by 160 at x 1590.
		if (GUI.Button(new Rect(Screen.width - 10 - Screen.width / 6, 0f, Screen.width / 6, Screen.width / 12), "MENU"))
		{
			if (this.finalizar)
			{
				this.finalizar = false;
			}
			else
			{
				this.finalizar = true;
			}
		}
		if (this.finalizar)
		{
			GUILayout.BeginArea(new Rect(Screen.width / 2 - Screen.width / 4, Screen.height / 3, Screen.width / 2, Screen.height / 3 + Screen.width / 8), string.Empty);
			GUILayout.BeginVertical("Box");
			GUILayout.Space(Screen.height / 25);
			Estatico.guiSkin.label.fontSize = Screen.width / 15;
            Estatico.guiSkin.button.fontSize = Screen.width / 15;
			GUILayout.Label("You are quit for menu?");
			GUILayout.Space(Screen.height / 25);
			GUILayout.BeginHorizontal();
			GUILayout.Space(5);
			if (GUILayout.Button("Yes!", GUILayout.Height(Screen.width / 8)))
			{
				if (Estatico.multiplayer)
				{
					// The flag tells whether player 1 won, and the one who quits loses: player 1
					// quitting sends "GameOver;False", player 2 sends "GameOver;True".
					bool vencedor1 = true;
					if (Estatico.jogador == 1)
					{
						vencedor1 = false;
                    }
                    GoogleNetwork.NetworkManager.singleton.SendNetworkMessage("GameOver;" + vencedor1, true);
                }
				// Runs in both modes, and in multiplayer only after the message has gone out.
				Estatico.gameOver();
			}
			GUILayout.Space(5);
			if (GUILayout.Button("No!", GUILayout.Height(Screen.width / 8)))
			{
				this.finalizar = false;
			}
			GUILayout.Space(5);
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height / 30);
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}

        // Raised by NetworkMenu when the joining side runs the demo; the Ok button clears it.
        if(Estatico.playerDemoConectado==true)
        {
            GUILayout.BeginArea(new Rect(Screen.width / 2 - ((Screen.width / 1.5f) / 2), Screen.height * 0.25f, Screen.width / 1.5f, Screen.height / 1.5f), string.Empty, "Box");
            GUILayout.BeginVertical();

            scrollPosition = GUILayout.BeginScrollView(scrollPosition, "scrollview");

            GUILayout.Space(Screen.height / 15);
            GUILayout.BeginHorizontal();
            GUILayout.Space(Screen.width / 10);

            Estatico.guiSkin.label.fontSize = Screen.width / 20;
            GUILayout.Label("You are play against a player with the Demo version of the game, so it can only play the first map.");

            GUILayout.Space(Screen.width / 10);
            GUILayout.EndHorizontal();

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            GUILayout.Space(Screen.width / 7);
            if (GUILayout.Button("Ok", GUILayout.Height(Screen.height / 8)))
            {
                Estatico.playerDemoConectado = false;
            }
            GUILayout.Space(Screen.width / 7);
            GUILayout.EndHorizontal();

            GUILayout.Space(Screen.height / 20);
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        // Drawn after the menu and notices, so until sync it covers them.
        if (MPSincronizado == false & player2Aguardando == false)
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "FundoPrincipal");
            GUI.Box(new Rect(0, 0, Screen.width, Screen.width / 3), string.Empty, "Titulo");
            GUI.Label(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), "Synchronizing players...", "Textos");
        }

        if (tutorial == true)
        {
            GUILayout.BeginArea(new Rect(Screen.width / 2 - ((Screen.width / 1.5f) / 2), Screen.height * 0.25f, Screen.width / 1.5f, Screen.height / 1.5f), string.Empty, "Box");
            GUILayout.BeginVertical();

            scrollPosition = GUILayout.BeginScrollView(scrollPosition, "scrollview");

            GUILayout.Space(Screen.height / 15);
            GUILayout.BeginHorizontal();
            GUILayout.Space(Screen.width / 10);

            Estatico.guiSkin.label.fontSize = Screen.width / 20;
            GUILayout.Label("Find food scraps, rats and insects!" + "\n" + "Beware of the dogs!");

            GUILayout.Space(Screen.width / 10);
            GUILayout.EndHorizontal();

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();
            GUILayout.Space(Screen.width / 7);
            if (GUILayout.Button("Ok", GUILayout.Height(Screen.height / 8)))
            {
                tutorial = false;
            }
            GUILayout.Space(Screen.width / 7);
            GUILayout.EndHorizontal();

            GUILayout.Space(Screen.height / 20);
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

    }
}
