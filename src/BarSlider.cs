/*
 * Drives a UI slider bar: SetValue moves the slider and recolours the fill from the gradient at
 * the slider's 0 to 1 normalized position. StartBlinkingAlert switches the border between red and
 * black on a repeating timer. The timer runs until StopBlinkingAlert cancels it and sets the
 * border back to black.
 */
using UnityEngine.UI;
using UnityEngine;

public class BarSlider : MonoBehaviour
{
	[SerializeField] private float blinkIntervalTime = 1.0f;
	[SerializeField] private Slider slider;
	[SerializeField] private Gradient gradient;
	[SerializeField] private Image fill;
	[SerializeField] private Image border;
	
	private bool blinkingActive = false;

	public void SetMaxValue(float maxValue)
	{
		slider.maxValue = maxValue;
	}
	public void SetValue(float value)
	{
		slider.value = value;

		fill.color = gradient.Evaluate(slider.normalizedValue);
	}
	public float getValue()
	{
		return slider.value;
	}
	public void StartBlinkingAlert() 
	{
		if (border != null && blinkingActive == false)
		{
            blinkingActive = true;
			InvokeRepeating("Blink", 0, blinkIntervalTime);
        }
	}
	public void StopBlinkingAlert()
	{
		blinkingActive = false;
		CancelInvoke();
		if (border != null)
		{
			border.color = Color.black;
		}
	}
	void Blink()
	{
		// Only a red or black border switches; a border of any other colour stays as it is, so
		// blinking needs one of those two to start from.
		if (border.color == Color.red)
		{
            border.color = Color.black;
        }
		else if(border.color == Color.black)
		{
			border.color = Color.red;
        }
	}
}
