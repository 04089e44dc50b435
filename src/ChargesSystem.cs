/*
 * Persistent overlay that, while active, hides itself and resumes time on the next tap. Start
 * calls Return, so it begins hidden with the game running at scale 1.
 */
using UnityEngine;

public class ChargesSystem : Singleton<ChargesSystem> {

	private bool isCharges;
    [SerializeField]
    private CanvasGroup canvas;
    void Awake ()
	{
        GameObject[] objs = GameObject.FindGameObjectsWithTag("ChargesSystem");//シーン中のChargesSystemオブジェクトを探す
		if(objs.Length > 1)
			Destroy(gameObject);
		else
			DontDestroyOnLoad(gameObject);
	}
    void Start()
    {
        Return();
    }
	void Update()
	{
		if( isCharges && Input.GetMouseButtonDown ( 0 ) )
            Return();
	}
	public void Charges() 
	{
	}
    //ゲーム進行再開
	public void Return() 
	{
        isCharges = false;
        canvas.alpha = 0.0f;
        Time.timeScale = 1.0f; 
	}
}
