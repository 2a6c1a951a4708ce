using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Slider bar running from 0 to a maximum, whose border blinks while the value sits at or below
/// _blinkPercentage of the maximum.
/// </summary>
public class SliderPrototype : MonoBehaviour //THIS IS A PROTOTYPE THAT CAN BE USED BOTH FOR LOW/MAX VALUES. IT'S ALWAYS 0 TO MAX VALUE
{
    [SerializeField] private float _blinkIntervalTime = 1.0f;
    [Range(0, 100)]
    [Header("How much does it need to be there for the bar to blink?")]
	[SerializeField] private float _blinkPercentage = 30.0f;
	[SerializeField] private Slider _slider;
	[SerializeField] private Gradient _gradient;
	[SerializeField] private Image _fill;
	[SerializeField] private Image _border;
	
	private bool _blinkingActive;

	/// <summary>
	/// The bar starts full, with the fill at the color at the end of the gradient.
	/// </summary>
	public void SetMaximumValue(float maximumValue) //SETS MAXIMUM VALUE
	{
		if (_blinkingActive)
		{
			StopBlinkingAlert();
		}
		_slider.maxValue = maximumValue;
        _slider.value = maximumValue;
        _fill.color = _gradient.Evaluate(1);
	}
    public void SetCurrentValue(float currentValue) //SETS CURRENT VALUE
    {
        // Rising back to the threshold stops the blinking; with a maximum of 100 and 30 percent,
        // that happens at 30 or above.
        if(currentValue >= _slider.maxValue * _blinkPercentage / 100 && _blinkingActive)
        {
            StopBlinkingAlert();
        }
        _slider.value = currentValue;
        _fill.color = _gradient.Evaluate(_slider.normalizedValue);
    }
    /// <summary>
    /// The value is clamped at 0, so it never goes negative; with a maximum of 100, falling to 30
    /// or below starts the blinking.
    /// </summary>
    public bool Decrease(float delta) //DECREASE OF A CERTAIN AMOUNT THE BAR, RETURNS TRUE IF IT HITS BOTTOM. THIS CAN BE EXPLOITED FOR WHAT YOU NEED
    {
        SetCurrentValue(Mathf.Max(0, _slider.value - delta));
        
        // Only Decrease starts the blinking; SetCurrentValue alone can only stop it.
        if(_slider.value <= _slider.maxValue * _blinkPercentage / 100 && _blinkingActive == false)
        {
            StartBlinkingAlert();
        }
        
        if (_slider.value <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	public void StartBlinkingAlert() 
	{
		if (_border != null && _blinkingActive == false)
		{
            _blinkingActive = true;
			InvokeRepeating("Blink", 0, _blinkIntervalTime);
        }
	}
	/// <summary>
	/// _border must be set here, or this throws, even though StartBlinkingAlert checks it for null.
	/// </summary>
	public void StopBlinkingAlert()
	{
		_blinkingActive = false;
		CancelInvoke();
		_border.color = Color.black;
	}
	void Blink()
	{
		// The toggle needs the border to start exactly red or black, or it never changes.
		if (_border.color == Color.red)
		{
            _border.color = Color.black;
        }
		else if(_border.color == Color.black)
		{
			_border.color = Color.red;
        }
	}
}
