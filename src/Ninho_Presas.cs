/*
 * Spawns one prey at a time from this nest after a random wait of up to tempoMaximo seconds, and
 * the wait counts only while no prey is alive. Each prey gets the nest, any area transforms, and
 * the nest's children named "Ponto" as destinations, and is then parented to the nest. Only the
 * host side runs it, because player 2's copy destroys itself.
 */
using System;
using UnityEngine;

public class Ninho_Presas : MonoBehaviour
{
	public UnityEngine.Object presaModelo;

	private GameObject presa;

	public float tempo;

	public float tempoMaximo;

	public float sorteio;

	private int indexPontos;

	private int indexFilhos;

	public Transform area;

	public Transform area2;

	public Transform area3;

	private void Start()
	{
		this.indexPontos = 0;
		if (Estatico.jogador == 2)
		{
			// Unity destroys at the end of the frame, so the rest of Start still runs.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		// Values under 1, including an unset 0, fall back to 90 seconds.
		if (this.tempoMaximo < 1f)
		{
			this.tempoMaximo = 90f;
		}
		// Random.value lies in 0 to 1; for example, 0.25 with the default 90 gives a 22.5-second
		// wait.
		this.sorteio = UnityEngine.Random.value * this.tempoMaximo;
		this.tempo = 0f;
	}

	private void Update()
	{
		// Unity's null check is also true for a destroyed prey, so the timer restarts once the
		// last one is gone.
		if (!this.presa)
		{
			this.tempo += 1f * Time.deltaTime;
		}
		if (this.tempo >= this.sorteio)
		{
			this.presa = UnityEngine.Object.Instantiate(this.presaModelo) as GameObject;
			this.presa.GetComponent<IA_Presas>().ninho = base.transform;
			if (this.presa.GetComponent<Controle_Renderes>())
			{
				this.presa.GetComponent<Controle_Renderes>().area = this.area;
				if (this.area2)
				{
					this.presa.GetComponent<Controle_Renderes>().area2 = this.area2;
				}
				if (this.area3)
				{
					this.presa.GetComponent<Controle_Renderes>().area3 = this.area3;
				}
			}
			if (this.area2 && this.presa.GetComponent<Controle_Renderes>())
			{
				this.presa.GetComponent<Controle_Renderes>().area2 = this.area2;
			}
			if (this.area3 && this.presa.GetComponent<Controle_Renderes>())
			{
				this.presa.GetComponent<Controle_Renderes>().area3 = this.area3;
			}
			Transform[] componentsInChildren = base.gameObject.GetComponentsInChildren<Transform>();
			// A first pass counts the points to size the array, so three "Ponto" objects give
			// three slots; the search covers the nest itself and everything under it.
			int quantidadePontos = 0;
			foreach (Transform filho in componentsInChildren)
			{
				if (filho.name == "Ponto")
				{
					quantidadePontos++;
				}
			}
			Transform[] pontos = new Transform[quantidadePontos];
			foreach (Transform filho in componentsInChildren)
			{
				if (filho.name == "Ponto")
				{
					// indexFilhos is the loop's place in componentsInChildren, so it picks this
					// same child; both counters are reset after spawning.
					pontos[this.indexPontos] = componentsInChildren[this.indexFilhos];
					this.indexPontos++;
				}
				this.indexFilhos++;
			}
			this.presa.GetComponent<IA_Presas>().pontosDest = pontos;
			this.presa.transform.position = base.transform.position;
			this.presa.transform.parent = base.transform;
			this.sorteio = UnityEngine.Random.value * this.tempoMaximo;
			this.tempo = 0f;
			this.indexPontos = 0;
			this.indexFilhos = 0;
		}
	}
}
