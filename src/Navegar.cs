/*
 * Keeps a NavMeshAgent wandering between randomly picked objects tagged "pDest", which Start
 * gathers once.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class Navegar : MonoBehaviour
{
	private float sorteio;

	private bool sortear;

	public GameObject[] pDestinoDentro;

	private Transform pDestino;

    private NavMeshAgent agent;

    public int estado;
    
    private void Start()
	{
		this.pDestinoDentro = GameObject.FindGameObjectsWithTag("pDest");
		this.Sortear();
		this.agent = base.GetComponent<NavMeshAgent>();
	}

	private void Update()
	{
		// Within 2 units of the target a new one is drawn, which may be the same one; the
		// destination is set again every frame.
		float distancia = Vector3.Distance(base.transform.position, this.pDestino.position);
		if (distancia < 2f || this.sortear)
		{
			this.Sortear();
		}
		this.agent.SetDestination(this.pDestino.position);
	}

	private void Sortear()
	{
		// An index from 0 to Length - 1. An empty "pDest" tag set fails here.
		int index = UnityEngine.Random.Range(0, this.pDestinoDentro.Length);
		this.sortear = false;
		this.pDestino = this.pDestinoDentro[index].transform;
	}
}
