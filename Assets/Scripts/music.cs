/*
 * Sets this object's AudioSource volume and saves the value under the music preference key.
 */
using UnityEngine;

[System.Serializable]
public class music : MonoBehaviour {
	
	public virtual void MusicVolume ( float newVol  ) 
	{
		(GetComponent(typeof(AudioSource)) as AudioSource).volume = newVol;
		PlayerPrefs.SetFloat("music", newVol);
	}
}
