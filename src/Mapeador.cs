using UnityEngine;

public class Mapeador : MonoBehaviour {

    public Object MP1;
    public Object MP2;
    public GameObject cachorros;

	// Use this for initialization
	void Start () {
	      // jogador 1 loads MP1 and jogador 2 loads MP2; any other value places no player.
	      if (Estatico.jogador == 1)
        {
            Instantiate(MP1);
            if (Estatico.multiplayer)
            {
                // Dogs are removed in multiplayer.
                Destroy(cachorros);
            }
        }
        if (Estatico.jogador == 2)
        {
            Instantiate(MP2);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
