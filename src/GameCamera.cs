/*
 * Keeps the first MainCamera-tagged object alive across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class GameCamera : Singleton<GameCamera> {

	void Awake ()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("MainCamera");
		if(objs.Length > 1)
			Destroy(gameObject);
		else
			DontDestroyOnLoad(gameObject);
	}
	void Start()
	{
		
	}
	void Update()
	{
		
	}
}
