using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen prompts that pair a key with what it does, such as the colour menu's key.
/// </summary>
public class DisplayTextManager : MonoBehaviour
{
	[SerializeField]
	Text[] displayTexts;

	/// <summary>
	/// Shows the prompt in the first text, e.g. "RMB Color menu".
	/// </summary>
	public void ShowText(string text, KeyCode key)
	{
		displayTexts[0].gameObject.SetActive(true);
		displayTexts[0].text = key.ToShortString() + " " + text;
	}

	/// <summary>
	/// Hides the given number of texts, from the first.
	/// </summary>
	public void HideDisplayTexts(int count)
	{
		for (int i = 0; i < count && i < displayTexts.Length; i++)
			displayTexts[i].gameObject.SetActive(false);
	}
}
