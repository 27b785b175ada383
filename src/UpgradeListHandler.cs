using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The upgrade shop: a category choice, then the parts of that category as ModificationDisplay
/// panels.
/// </summary>
public class UpgradeListHandler : MonoBehaviour {

	public ItemList list;
	public GameObject panelPrefab;
	public GameObject categories;
	public GameObject listPanel;
	public static UpgradeListHandler Instance;

	void OnEnable () {
		// The last enabled instance becomes the singleton, as with RaceScreen.
		Instance = this;
	}

	/// <summary>
	/// With refresh true the list keeps its position and only refills its panels, as after a buy.
	/// </summary>
	public void ApplyFilter(ModificationType type, bool refresh)
	{
		List<object> parts = new List<object>();
		foreach (Modification modification in Modification.Modifications)
		{
			if (modification.type == type) parts.Add(modification);
		}

		categories.SetActive(false);
		listPanel.SetActive(true);
		list.Instantiate(panelPrefab, parts.ToArray(), refresh);
	}

	public void BackToMain()
	{
		listPanel.SetActive(false);
		categories.SetActive(true);
	}
}
