/*
 * Saves a new sound volume preference without changing any playing audio.
 */
using UnityEngine;

[System.Serializable]
public class sound : MonoBehaviour {
	
	public virtual void SoundVolume ( float newVol  ) 
	{
		PlayerPrefs.SetFloat("sound", newVol);
	}
}
