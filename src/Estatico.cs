/*
 * Holds game-wide state in static fields that every scene shares: the player slot, mode and
 * connection flags, score counters, the map index and UI references. resetar, restart, gameOver
 * and calculePontuacao each change that state and then load a scene, which is the menu, the
 * current map or the game-over screen. gameOver adds the round's points to a saved total under
 * PlayerPrefs "Pontuacao" and may update the best score under "PontoRecorde". calculePontuacao
 * keeps a separate "Placar" string of points and prey. A multiplayer reset also leaves the room
 * through NetworkManager.singleton and sets NetworkListener.cena.
 */
using UnityEngine;
using System.Text;

public class Estatico
{
	public static int jogador;
	public static bool introducao;
	public static float rotacaoRate;
	public static float escalaRate;
	public static bool pausado;
	public static Vector3 posiJogador;
	public static GameObject jogador1;
	public static GameObject jogador2;
	public static bool multiplayer;
	public static bool conectado;
	public static bool vencedor;
	
	public static int indiceModelo = 0;
	public static int indiceTexturas = 0;

	public static string pontuacao;
	public static bool novoRecorde;

	public static int vidas;
	public static float energia;
	
	public static float tempo;	
	public static float tempoMapa;
	public static int pontosMapa;
	
	public static int mapaIndice = 0;

	public static GUISkin guiSkin;

	public static int pontos;
	public static int presas;

	public static bool modCooperative;
	public static bool modDuel;

	public static GameObject receptorBluetooth;	

	public static bool splashChave;

	public static Publicidade publicidade;
	
	public static Transform gatoSumido;

	public static bool playerDemoConectado;

	public static bool propaganda;

	/// <summary>
	/// Sets the rotation and scale rates to their defaults and returns true whatever value is
	/// passed in.
	/// </summary>
	public static bool ConfigPadrao(bool configurado)
	{
		rotacaoRate = 1.25f;
		escalaRate = 150f;
		configurado = true;
		
		return configurado;
	}
	
	public static void resetar()
	{
		// publicidade is used before anything else here, so it must be assigned before resetar is
		// called.
		publicidade.AbrirAnuncio();

		tempo = 0f;
		
		vencedor = false ;
		
		mapaIndice = 0;
		pontosMapa = 0;
		pontos = 0;
		pontuacao = string.Empty;
		presas = 0;
		
		indiceModelo = 0;
		indiceTexturas = 0;

		novoRecorde = false;


		// Only in multiplayer, the connection flags are cleared, the room is left and
		// NetworkListener.cena is set to 0 before the menu loads.
		if(multiplayer)
		{
			playerDemoConectado = false;
			conectado = false;
			multiplayer = false;
			GoogleNetwork.NetworkManager.singleton.LeaveTheRoom();
			NetworkListener.cena = 0;
		}
		
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Branches on the player slot. Slot 1 adds pontos to the saved total, plus pontosMapa/10 in a
	/// won multiplayer round, and may set a record. Any other slot saves only on a win, adding
	/// pontosMapa plus a tenth of it. For example, pontosMapa 250 adds 250 + 25 = 275.
	/// </summary>
	public static void gameOver()
	{
		if(jogador == 1)
		{
			if(vencedor == true)
			{
				if(PlayerPrefs.HasKey("Pontuacao"))
				{
					int pontoBkp = PlayerPrefs.GetInt("Pontuacao");
					pontoBkp += pontos;
					
					if(multiplayer == true)
					{
						
						// This is integer division, so pontosMapa 95 adds 9.
						pontoBkp += pontosMapa/10;
						
					}
					
					PlayerPrefs.SetInt("Pontuacao", pontoBkp);
					
					int recordeBkp = PlayerPrefs.GetInt("PontoRecorde");
					
					// The record is compared against raw pontos only, so the multiplayer bonus
					// that goes into the total is left out.
					if(pontos > recordeBkp)
					{
						novoRecorde = true;
						PlayerPrefs.SetInt("PontoRecorde", pontos);
					}
					else
					{
						novoRecorde = false;
					}
					
					
				}
				else
				{
					
					// On the first save no total exists yet, so the record is set equal to the
					// first total.
					if(multiplayer == true)
					{
						
						int pontoBkp = pontos + pontosMapa/10;
						PlayerPrefs.SetInt("Pontuacao", pontoBkp);
						PlayerPrefs.SetInt("PontoRecorde", pontoBkp);
						
					}
					else
					{
						
						PlayerPrefs.SetInt("Pontuacao", pontos);
						PlayerPrefs.SetInt("PontoRecorde", pontos);
						
					}

					
				}
				
			}
			
			else
			{
				// A lost multiplayer round by slot 1 saves nothing.
				if(multiplayer == false)
				{
					if(PlayerPrefs.HasKey("Pontuacao"))
					{
						int pontoBkp = PlayerPrefs.GetInt("Pontuacao");
						pontoBkp += pontos;
					
						PlayerPrefs.SetInt("Pontuacao", pontoBkp);
					
						int recordeBkp = PlayerPrefs.GetInt("PontoRecorde");
					
						if(pontos > recordeBkp)
						{
							novoRecorde = true;
							PlayerPrefs.SetInt("PontoRecorde", pontos);
						}
						else
						{
							novoRecorde = false;
						}
						
					}
					else
					{
						
						PlayerPrefs.SetInt("Pontuacao", pontos);
						PlayerPrefs.SetInt("PontoRecorde", pontos);
						
					}
				}
			}
			
		}
		
		else
		{
			
			if(vencedor == true)
			{
				
				if(PlayerPrefs.HasKey("Pontuacao"))
				{
					int pontoBkp = PlayerPrefs.GetInt("Pontuacao");
					pontoBkp = pontoBkp + pontosMapa + pontosMapa/10;
					
					PlayerPrefs.SetInt("Pontuacao", pontoBkp);
					
				}
				else
				{
					int pontoBkp = pontosMapa + pontosMapa/10;
					
					PlayerPrefs.SetInt("Pontuacao", pontoBkp);
					
				}
				
			}
			
		}

		NetworkListener.cena = 2;
		Application.LoadLevel("GameOver");		
	}
	
	public static void calculePontuacao()
	{
		// For example, pontos 40 and presas 7 give "40|7". Later runs compare only the first
		// field.
		pontuacao = pontos.ToString() + "|" + presas.ToString();
		
		if(PlayerPrefs.HasKey("Placar"))
		{
			string[] placarBkp = PlayerPrefs.GetString("Placar").Split('|');
			
			int recPont = int.Parse(placarBkp[0]);
			
			// A tie keeps the stored score and reports no new record.
			if(recPont < pontos)
			{
				novoRecorde = true;
				PlayerPrefs.SetString("Placar", pontuacao);
			}
			else
			{
				novoRecorde = false;
			}
		}
		else
		{
			PlayerPrefs.SetString("Placar", pontuacao);
		}
		
		Application.LoadLevel("GameOver");
		
	}
	
	/// <summary>
	/// Clears the round counters but keeps mapaIndice, then reloads "Mapa" + mapaIndice, for
	/// example "Mapa2". pausado is set to true before the load.
	/// </summary>
	public static void restart()
	{
		pausado = true;
		vencedor = false;
		pontosMapa = 0;
		pontos = 0;
		pontuacao = string.Empty;
		presas = 0;
		novoRecorde = false;

		if(multiplayer)
		{
			NetworkListener.cena = 1;
		}

		Application.LoadLevel("Mapa" + mapaIndice);
	}
}
