using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the dropdown on this object with the translated text of its terms.
/// </summary>
public class LocalizeDropdownDravelin : MonoBehaviour
{
	[SerializeField]
	List<string> terms = new List<string>();

	public void UpdateLocalization()
	{
		Dropdown dropdown = GetComponent<Dropdown>();

		List<string> options = new List<string>();
		foreach (string term in terms)
			options.Add(Helper.GetTerm(term));

		dropdown.ClearOptions();
		dropdown.AddOptions(options);
	}
}
