using UnityEngine;

public class TargetChar : MonoBehaviour
{

    [SerializeField] private GameObject obj;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = obj.transform.localPosition;
    }
}
