/*
 * Keeps one persistent GUIText display across scenes. SetText replaces the text and AddSetText
 * appends a new line. Both need a GUIText on the same object, fetched in Awake.
 */
using UnityEngine;

public class FPSCounter : Singleton<FPSCounter> {

	public float m_updateInterval = 1.0f;
	float m_accumulated = 0.0f;
	float m_timeUntilNextInterval = 0.0f;
	int m_numFrames = 0;
	GUIText counter;

	void Awake ()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("FPSCounter");
		if(objs.Length > 1)
			Destroy(gameObject);
		else
			DontDestroyOnLoad(gameObject);
        counter = GetComponent<GUIText>();
    }
    void Start()
	{
		m_timeUntilNextInterval = m_updateInterval;
	}
	void Update()
	{
		
	}
    public void SetText(string value)
    {
        counter.text =  value;
    }
    public void AddSetText(string value)
    {
        counter.text =  counter.text +"\n"+ value;
    }   
}
