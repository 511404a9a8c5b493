using UnityEngine;

public class GanharPonto : MonoBehaviour {

	public bool ligado;
	public int pontos;

	public float tempo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// While ligado, shows the banner until tempo runs out. The countdown runs in OnGUI's one
	/// repaint event of a frame, and tempo returns to 3 whenever the banner is off.
	/// </summary>
	void OnGUI () {

		GUI.skin = Estatico.guiSkin;


		if(ligado)
		{
			
			Estatico.guiSkin.label.fontSize = Screen.width/12 ;
			
			GUI.Label(new Rect(0f, 0f, Screen.width , Screen.height) , "+" + pontos.ToString() + " Food Points!" );
			
			if (Event.current.type == EventType.Repaint)
			{
				tempo -= 1f * Time.deltaTime;
			}
			
			if(tempo <= 0f)
			{
				
				ligado = false;
				
			}
			
		}
		else
		{
			
			tempo = 3f;
			
		}

	}
}
