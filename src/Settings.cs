/*
 * Keeps mouse sensitivity in PlayerPrefs: Awake loads it, default 1, into the lobby slider, and
 * Update saves each new slider value; with no slider the value is only read.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
	public static Settings instance;
	public float OriginalSensitivity = 1f;
	public Slider Sensitivity; // the lobby's slider; a match has none

	void Awake()
	{
		instance = this;
		OriginalSensitivity = PlayerPrefs.GetFloat("Sensitivity", OriginalSensitivity);
		if(Sensitivity != null)
			Sensitivity.value = OriginalSensitivity;
	}

	void Update()
	{
		if(Sensitivity != null && Sensitivity.value != OriginalSensitivity)
		{
			OriginalSensitivity = Sensitivity.value;
			PlayerPrefs.SetFloat("Sensitivity", OriginalSensitivity);
		}
	}
}
