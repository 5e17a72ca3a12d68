/*
 * Creates a child GameObject with a fully 3D, logarithmic-rolloff AudioSource set from the
 * arguments, optionally plays it and schedules its destruction, then returns the source.
 */
using UnityEngine;

/// <summary>
/// Simple class which creates audiosources.
/// </summary>
public class RCCCreateAudioSource : MonoBehaviour{
		
	// Creating all audiosource. 
	public static AudioSource NewAudioSource (GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished) {

		var _go = new GameObject (audioName);
		_go.transform.position = go.transform.position;
		_go.transform.rotation = go.transform.rotation;
		_go.transform.parent = go.transform;
		_go.AddComponent<AudioSource> ();
		_go.GetComponent<AudioSource> ().rolloffMode = AudioRolloffMode.Logarithmic;
		_go.GetComponent<AudioSource> ().priority = 128;

		_go.GetComponent<AudioSource> ().minDistance = minDistance;
		_go.GetComponent<AudioSource> ().maxDistance = maxDistance;
		_go.GetComponent<AudioSource> ().volume = volume;
		_go.GetComponent<AudioSource> ().clip = audioClip;
		_go.GetComponent<AudioSource> ().loop = loop;
		_go.GetComponent<AudioSource> ().spatialBlend = 1f;

		if(playNow)
			_go.GetComponent<AudioSource>().Play();

		if (destroyAfterFinished) {
			// With a clip, destruction waits clip.length seconds, so a 2.5 s clip is removed 2.5 s
			// after creation; without a clip the object is destroyed with no delay.
			if (audioClip)
				Destroy (_go, audioClip.length);
			else
				Destroy (_go);
		}

		// SetParent keeps world position by default, so moving the source under an existing "All
		// Audio Sources" child leaves it at the owner's location.
		if(go.transform.Find("All Audio Sources"))
			_go.transform.SetParent(go.transform.Find("All Audio Sources"));
		else
			_go.transform.SetParent(go.transform);

		return _go.GetComponent<AudioSource>();

	}

}
