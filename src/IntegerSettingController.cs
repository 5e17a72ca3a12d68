/*
 * Holds an integer setting; Feed writes it into ValueText.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntegerSettingController : MonoBehaviour
{
	public int Value;
	public Text ValueText;

	public void Feed()
	{
		ValueText.text = Value.ToString();
	}
}
