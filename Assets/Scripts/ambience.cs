using UnityEngine;

/// <summary>
/// Sets its own AudioSource to the saved sound volume, full (1) when unset.
/// </summary>
[System.Serializable]
public class ambience : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
		(GetComponent(typeof(AudioSource)) as AudioSource).volume = PlayerPrefs.GetFloat("sound", 1f);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
