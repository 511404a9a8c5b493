/*
 * Fills a score bar at the top centre of the screen with Estatico.pontos as a whole percentage of
 * Estatico.pontosMapa.
 */
using UnityEngine;

public class CaixadeStatus : MonoBehaviour {

	public GUIStyle barraFome;
	public Texture2D imagemBorda;
	public Texture2D imagemInterna;

	public int porcentagemPontos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Estatico.pontosMapa > 0)
		{
			// Integer math truncates: 30 points of 120 gives 3000/120 = 25. With pontosMapa at
			// zero the previous value is kept.
			porcentagemPontos = Estatico.pontos*100/Estatico.pontosMapa;
		}
		porcentagemPontos = Mathf.Clamp(porcentagemPontos, 0, 100);
	}

	void OnGUI()
	{
		//Estilo da GUI
		GUI.skin = Estatico.guiSkin;

		if (Estatico.jogador == 1 || !Estatico.modDuel){
		
		// The area's width is scaled by the percentage and clips the full-width bar drawn inside
		// it; on a 1000-pixel screen the bar is 400 wide from x 300, so 25% shows 100 pixels.
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/5,0,(Screen.width/2.5f)*porcentagemPontos/100,Screen.width/10));
        GUILayout.Box(string.Empty, "EstatusBarra", GUILayout.Width(Screen.width/2.5f), GUILayout.Height(Screen.width / 10));
		GUILayout.EndArea();
        
        // Drawn second at full width, the border sits over the fill.
        GUILayout.BeginArea(new Rect(Screen.width / 2 - Screen.width / 5, 0, Screen.width / 2.5f, Screen.width / 10));
        GUILayout.Box(string.Empty, "EstatusBorda", GUILayout.Width(Screen.width/2.5f), GUILayout.Height(Screen.width / 10));
        GUILayout.EndArea();
		
		}

	}
}
