/*
 * Runs the multiplayer lobby's text and buttons. The creating side picks a map, waits for a
 * connection, and its Start button sends "Ok;map". The joining side answers "Ok;map", or "Demo;1"
 * on the demo version, and each side then moves MenuInicial on, to menu 21 for the creator and 22
 * for the joiner. Messages arrive in the static Result field from NetworkListener and are cleared
 * once handled; the component starts disabled until MapaEscolhido turns it on.
 */
using System;
using GoogleNetwork;
using UnityEngine;

public class NetworkMenu : MonoBehaviour
{
	/// <summary>
	/// Latest lobby message, which NetworkListener fills while cena is 0.
	/// </summary>
	public static string Result = string.Empty;

	/// <summary>
	/// Status line, shown read-only at the bottom of the screen.
	/// </summary>
	public static string dialogo = string.Empty;

	private Rect posiBotao1;

	private Rect posiBotao2;

	private Rect posiBotao3;

	private Rect posiBotao4;

	public bool criando;

	public bool entrando;

	private bool visivel;

	/// <summary>
	/// 0 idle, 1 creating, 2 joining; Update sets it once from criando or entrando.
	/// </summary>
	private int menuChave;

    private Vector2 scrollPosition;
    
	private void Start()
	{
		NetworkListener.cena = 0;
		float altura = Screen.height / 10;
		float largura = Screen.width / 3;
		// Buttons stack below height/2.75; at 1920x1080, altura 108 and largura 640 put them at x
		// 1200, the first 162 tall at y about 393 and Back at about 663.
		this.posiBotao1 = new Rect(Screen.width / 8 + largura * 1.5f, Screen.height / 2.75f, largura, altura * 1.5f);
		this.posiBotao2 = new Rect(Screen.width / 8 + largura * 1.5f, Screen.height / 2.75f + altura * 1.5f, largura, altura);
		this.posiBotao3 = new Rect(Screen.width / 8 + largura * 1.5f, Screen.height / 2.75f + altura * 2.5f, largura, altura);
		this.posiBotao4 = new Rect(Screen.width / 8 + largura * 1.5f, Screen.height / 2.75f + altura * 3.5f, largura, altura);
		// While disabled, neither Update nor OnGUI runs.
		base.enabled = false;
	}

	private void Update()
	{
		if (this.criando && this.menuChave == 0)
		{
			NetworkMenu.dialogo = "Bluetooth is on! Waiting connections...";
			this.menuChave = 1;
			base.GetComponent<MenuInicial>().menuIndex = 2;
		}
		if (this.entrando && this.menuChave == 0)
		{
			NetworkMenu.dialogo = "Bluetooth is on! Select the player";
			this.menuChave = 2;
		}
	}

	public void MapaEscolhido()
	{
		base.GetComponent<MenuInicial>().menuIndex = 2;
		base.enabled = true;
		this.criando = true;
	}

	private void OnGUI()
	{
		GUI.skin = Estatico.guiSkin;
		GUI.enabled = false;
		GUI.TextField(new Rect(0f, Screen.height / 10 * 9, Screen.width, Screen.height / 10), NetworkMenu.dialogo);
		GUI.enabled = true;
		if (this.menuChave == 1)
		{
			if (MenuInicial.mapaIndice != 0)
			{
				if (Estatico.conectado)
				{
					GUI.enabled = true;
				}
				else
				{
					// Start stays greyed out until a player has connected.
					GUI.enabled = false;
				}
				if (GUI.Button(this.posiBotao1, "Start"))
				{
					NetworkManager.singleton.SendNetworkMessage("Ok;" + MenuInicial.mapaIndice, true);
				}
				GUI.enabled = true;
				// Escape also works as Back; it clears the chosen map and sends MenuInicial to
				// menu 30.
				if (Input.GetKeyDown(KeyCode.Escape) || GUI.Button(this.posiBotao3, "Back"))
				{
					this.menuChave = 0;
					MenuInicial.mapaIndice = 0;
					base.GetComponent<MenuInicial>().menuIndex = 30;
					base.enabled = false;
				}
			}
			else
			{
				NetworkMenu.dialogo = "Choice the map!";
			}
		}
		if (this.menuChave == 2 && (Input.GetKeyDown(KeyCode.Escape) || GUI.Button(this.posiBotao3, "Back")))
		{
			this.menuChave = 0;
			base.GetComponent<MenuInicial>().menuIndex = 19;
			base.enabled = false;
		}

		if (this.criando && Estatico.conectado)
		{
			if (NetworkMenu.Result != string.Empty)
			{
				string[] partes = NetworkMenu.Result.Split(';');
				// The joiner's reply; "Demo" forces map 1 here as well and raises the demo notice
				// for the match.
				if (partes[0] == "Ok")
				{
					NetworkMenu.Result = string.Empty;
					base.GetComponent<MenuInicial>().menuIndex = 21;
                }
                if (partes[0] == "Demo")
                {
                    NetworkMenu.Result = string.Empty;
                    MenuInicial.mapaIndice = 1;
                    Estatico.playerDemoConectado = true;
                    base.GetComponent<MenuInicial>().menuIndex = 21;
                }
            }
			else
			{
				NetworkMenu.dialogo = "Connected, press start";
			}
		}
		if (this.entrando && Estatico.conectado)
		{
			if (NetworkMenu.Result != string.Empty)
			{
				string[] partes = NetworkMenu.Result.Split(';');
				if (partes[0] == "Ok")
				{
					// A demo build ignores the offered map, plays map 1 and tells the creator with
					// "Demo;1".
					if (base.GetComponent<MenuInicial>().demoVersion)
					{
						MenuInicial.mapaIndice = 1;
						NetworkManager.singleton.SendNetworkMessage("Demo;" + MenuInicial.mapaIndice, true);
						base.GetComponent<MenuInicial>().menuIndex = 22;
					}
					else
					{
						MenuInicial.mapaIndice = int.Parse(partes[1]);
						NetworkManager.singleton.SendNetworkMessage("Ok;" + MenuInicial.mapaIndice, true);
						base.GetComponent<MenuInicial>().menuIndex = 22;
					}
					NetworkMenu.Result = string.Empty;
				}
			}
			else
			{
				NetworkMenu.dialogo = "Connected, waiting the Raccoon start the game...";
			}
		}
	}
}
