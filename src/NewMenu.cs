/*
 * Switches between four menu panels, leaving one active, and shows the character preview only on
 * the character selector. SelectModelo and SelectMap step forward from the character panel to the
 * map panel and then the waiting panel.
 */
using UnityEngine;

public class NewMenu : MonoBehaviour
{
	[SerializeField]
	private GameObject initialMenu_Panel;

	[SerializeField]
	private GameObject characterSelectorMenu_Panel;

	[SerializeField]
	private GameObject mapSelectorMenu_Panel;

	[SerializeField]
	private GameObject waitingMenu_Panel;

	public void ShowInitialMenu()
	{
		this.changeActivePanel(this.initialMenu_Panel, new GameObject[]
		{
			this.characterSelectorMenu_Panel,
			this.mapSelectorMenu_Panel,
			this.waitingMenu_Panel
		});
		this.ShowHideModelo(false);
	}

	public void ShowCharacterSelectorMenu()
	{
		this.changeActivePanel(this.characterSelectorMenu_Panel, new GameObject[]
		{
			this.initialMenu_Panel,
			this.mapSelectorMenu_Panel,
			this.waitingMenu_Panel
		});
		this.ShowHideModelo(true);
	}

	public void ShowMapSelectorMenu()
	{
		this.changeActivePanel(this.mapSelectorMenu_Panel, new GameObject[]
		{
			this.initialMenu_Panel,
			this.characterSelectorMenu_Panel,
			this.waitingMenu_Panel
		});
		this.ShowHideModelo(false);
	}

	public void ShowWaitingMenu()
	{
		this.changeActivePanel(this.waitingMenu_Panel, new GameObject[]
		{
			this.initialMenu_Panel,
			this.characterSelectorMenu_Panel,
			this.mapSelectorMenu_Panel
		});
		this.ShowHideModelo(false);
	}

	private void changeActivePanel(GameObject panelToActivate, params GameObject[] panelsToDeactivate)
	{
		// The chosen panel is switched on first and the others off after it.
		panelToActivate.SetActive(true);
		foreach (GameObject panel in panelsToDeactivate)
		{
			panel.SetActive(false);
		}
	}

	/// <summary>
	/// Shown, the chosen model with its skin; hidden, every model's renderer off, as MenuInicial does.
	/// </summary>
	public void ShowHideModelo(bool show)
	{
		if (show)
		{
			// Uses the indices stored in Estatico, so the preview shows the current choice.
			GetComponent<EscolherModelo>().escolher(Estatico.indiceModelo, Estatico.indiceTexturas);
		}
		else
		{
			// Only the renderers are turned off; the model objects stay active.
			foreach (GameObject modelo in GetComponent<EscolherModelo>().modelos)
			{
				modelo.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public void SelectModelo()
	{
		// Choosing a model goes straight on to the map selector.
		this.ShowMapSelectorMenu();
	}

	public void SelectMap()
	{
		this.ShowWaitingMenu();
	}
}
