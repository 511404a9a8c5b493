/*
 * Each frame, while ligado is set and the game is not paused, copies correndo and animacaoChave
 * into the Animator parameters and picks the mesh material from especial.
 */
using UnityEngine;

public class Animador_MP : MonoBehaviour {

	public Animator anim;
	
	public int animacaoChave;
	public bool correndo;
	public bool ligado;
	public bool especial;
	
	public Material materialPlayConect;
	public Material materialNormal;
	public GameObject gatoMesh;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Otherwise nothing is written, so the Animator parameters and the material keep their
		// last values.
		if (ligado && !Estatico.pausado)
		{
			anim.SetBool("Correndo", correndo);
			anim.SetInteger("AnimacaoChave", animacaoChave);
            if (especial)
            {
                gatoMesh.transform.GetComponent<Renderer>().material = materialPlayConect;
            }
            else
            {
                gatoMesh.transform.GetComponent<Renderer>().material = materialNormal;
            }
		}
	}
}
