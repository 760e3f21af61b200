using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ColorCounter
{
	public Text text;
	public CanvasGroup canvasgroup;
	public ColorPicker colorPicker;
	public Animator animator;


	public void Select(int colorCost, int inventoryCount)
	{
		/// Play animation where the counter shills out on the side of its image. Also makes it more visible, since the counter can be hidden behind the balloons
		animator.SetBool("Selected", colorCost > 0 ? true : false);

		// Creative mode shows the full amount, so the text always uses the normal colour.
		if (GameManager.GameMode == GameMode.Creative)
		{
			inventoryCount = colorCost;
		}

		// A cost of 0 hides the text and dims the counter to the picker's disabled alpha.
		if (colorCost == 0)
		{
			text.gameObject.SetActive(false);
			canvasgroup.alpha = colorPicker.disabledAlpha;
		}
		else
		{
			text.gameObject.SetActive(true);
			// For example, 3 owned for a cost of 5 shows "3/5" in the disabled colour.
			text.color = inventoryCount >= colorCost ? colorPicker.normalTextColor : colorPicker.disabledTextColor;
			text.text = inventoryCount + "/" + colorCost;
			canvasgroup.alpha = 1f;
		}
	}
}
