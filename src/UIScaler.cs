using UnityEngine;

public class UIScaler : MonoBehaviour {
    public Vector2[] screen;

    // Use this for initialization
    void Start()
    {
        // Matched by model name, so any iPad gets a vertically squashed layout.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            // Shrinks height to 90% to suit the wider tablet aspect.
            this.transform.localScale = new Vector3(1.0f, 0.9f, 1.0f);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
