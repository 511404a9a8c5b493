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
		float num = Vector3.Distance(base.transform.position, this.pDestino.position);
		// A new destination is drawn once the agent is within 2 units of the current one.
		if (num < 2f || this.sortear)
		{
			this.Sortear();
		}
		this.agent.SetDestination(this.pDestino.position);
	}

	private void Sortear()
	{
		// Random.value may return exactly 1, which gives index == Length. An empty "pDest" tag set
		// fails here as well.
		float num = UnityEngine.Random.value * (float)this.pDestinoDentro.Length;
		this.sortear = false;
		int index = (int)num;
		this.pDestino = this.pDestinoDentro[index].transform;
	}
}
