using UnityEngine;

public class DemoRequirement : MonoBehaviour
{
	public string Requirement; // what the demo lacks, shown to the player
}
