using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's time bar: filled to the GameManager's answer time with each new row, then run down
/// with game time until it stands empty.
/// </summary>
public class TimeSlider : MonoBehaviour
{
	public Slider slider;

	void Update ()
	{
		// The slider holds its value at zero once the time has run out.
		slider.value -= Time.deltaTime;
	}

	public void UpdateTimeSlider ()
	{
		slider.maxValue = FindObjectOfType<GameManager>().AnswerTime;
		slider.value = slider.maxValue;
	}
}
