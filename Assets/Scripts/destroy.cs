using UnityEngine;

[System.Serializable]

public class destroy : MonoBehaviour {
	public object other;
// Use this for initialization
	public virtual void Start () {

	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	/// <summary>
	/// Removes whatever enters this trigger, of any kind.
	/// </summary>
	public virtual void OnTriggerEnter2D ( Collider2D other  ) 
	{
		Destroy(other.gameObject);
	}

}
