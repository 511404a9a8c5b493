/*
 * Turns the mesh's Renderer off whenever none of the three area objects is active, and on
 * otherwise. A missing area2 or area3 falls back to area.
 */
using UnityEngine;

public class Controle_Renderes : MonoBehaviour {
	public Transform area;
	public Transform area2;
	public Transform area3;
	public Transform mesh;
	private bool pausado;
	// Use this for initialization
	void Start () {
		pausado = true;
		if (!mesh) {
			mesh = transform;
		}
		if (area) {
			if (!area2) {
				area2 = area;
			}
			if (!area3) {
				area3 = area;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (pausado == false) {
				if (area.gameObject.activeSelf != true && area2.gameObject.activeSelf != true && area3.gameObject.activeSelf != true) {
					mesh.GetComponent<Renderer> ().enabled = false;
				}else{
					mesh.GetComponent<Renderer> ().enabled = true;
				}
		} else {
			// Checking starts only once area is assigned, since Update reads all three.
			if(area){
				if (!area2) {
					area2 = area;
				}
				if (!area3) {
					area3 = area;
				}
				pausado = false;
			}
		}
	}
}
