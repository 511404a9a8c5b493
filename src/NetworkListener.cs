/*
 * Handles GoogleNetwork callbacks. Sign-in and room results steer MenuInicial's menu, and each
 * message goes into the mailbox of the scene that cena names.
 */
using System;
using GoogleNetwork;
using UnityEngine;

public class NetworkListener : MonoBehaviour
{
	/// <summary>
	/// 0 selects the lobby mailbox, 1 the match, 2 the game-over screen; each keeps only the newest
	/// text and overwrites any unread one.
	/// </summary>
	public static int cena = 0;

	private bool showingWaitingRoom;

	public void OnSignCallback(bool sucess)
	{
		if (sucess)
		{
			NetworkManager.singleton.CreateQuickGame(1);
		}
		else
		{
			Estatico.conectado = false;
			UnityEngine.Object.FindObjectOfType<MenuInicial>().menuIndex = 0;
		}
	}

    public void OnMessageReceived(NetworkData message)
    {
        if (NetworkListener.cena == 0)
        {
            NetworkMenu.Result = (string)message.value;
        }
        else if (NetworkListener.cena == 1)
        {
            MP_Mundo.result = (string)message.value;
            // Any message, even one MP_Mundo skips such as "ok", restarts the 20-second silence
            // timer.
            MP_Mundo.tempoUltimaMsg = 0f;
        }
        else if (NetworkListener.cena == 2)
        {
            GameOver.msgBT = (string)message.value;
        }
    }

	public void OnRoomConnected(bool success)
	{
		if (success)
		{
			Estatico.conectado = true;
			if (NetworkManager.IsHost)
			{
				UnityEngine.Object.FindObjectOfType<MenuInicial>().menuIndex = 1;
			}
			else
			{
				UnityEngine.Object.FindObjectOfType<MenuInicial>().menuIndex = 19;
			}
		}
		else
		{
			Estatico.conectado = false;
			UnityEngine.Object.FindObjectOfType<MenuInicial>().menuIndex = 0;
		}
		Debug.Log("Room connected: " + success);
	}
}
