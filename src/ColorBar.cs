/*
 * Animates an Image fill toward a target value and moves a "cost/amount" label along with the
 * fill. Set stops any running animation before it starts a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorBar : MonoBehaviour 
{
	[SerializeField]
	Image image;

	[SerializeField]
	Text costText;

	/// <summary>
	/// The half of the height
	/// </summary>
	[SerializeField]
	float barHeight;

	public void Set(float value, int amountOfColor, int costAmount)
	{
		costText.text = costAmount + "/" + amountOfColor;

		StopAllCoroutines();
		StartCoroutine(FillBar(value));
	}

	IEnumerator FillBar(float value)
	{
		float distanceToTarget = Mathf.Abs(image.fillAmount - value);			

		// Each frame closes 7.5·deltaTime of the remaining gap; once the gap is within 0.01 the
		// loop ends and the fill snaps to the target.
		while (distanceToTarget > 0.01f)
		{
			image.fillAmount = Mathf.Lerp(image.fillAmount, value, Time.deltaTime * 7.5f);

			distanceToTarget = Mathf.Abs(image.fillAmount - value);

			var myPos = costText.rectTransform.localPosition;
			// With barHeight 50, a fill of 1 puts the label at y 25, a fill of 0.5 puts it at 0,
			// and a fill of 0 puts it at -25.
			myPos.y = barHeight * image.fillAmount - barHeight / 2;
			costText.rectTransform.localPosition = myPos;

			yield return null;
		}
		image.fillAmount = value;
	}
}
