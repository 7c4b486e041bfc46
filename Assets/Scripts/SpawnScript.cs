/*
 * Repeatedly spawns a prefab from obj at this object's position, then reschedules itself after a
 * random delay of spawnMin to spawnMax seconds.
 */
using UnityEngine;

[System.Serializable]
public class SpawnScript : MonoBehaviour {

	public GameObject[] obj;
	public float spawnMin;
	public float spawnMax;
	public int rand;

	public SpawnScript()
	{
		spawnMin = 1;
		spawnMax = 2;
	}

	public virtual void Start () 
	{
		Spawn();
	}

	public virtual void Spawn ()
	{
		// The cast truncates 0–2.9 to 0, 1 or 2, and 2 folds into 0, so only obj[0] and obj[1]
		// ever spawn, with index 0 roughly twice as likely.
		rand = (int)Random.Range(0, 2.9f);
		if(rand == 2)
		{
			rand = 0;
		}
		Instantiate(obj[rand], transform.position, Quaternion.identity);
		Invoke("Spawn", Random.Range(spawnMin, spawnMax));
	}

}
