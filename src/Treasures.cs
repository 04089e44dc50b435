/*
 * Spawns reward icons on the result screen. ResultManager calls SetTreasure once per chest with a
 * code from 0 to 3 for gold, potion, ruby or stone. Each icon is parented here, its TreasureGet
 * animation is restarted, its scale is set to 1, and it is placed in a row from InitTransform,
 * stepping DisplacementValue along x. receive has ten slots, created in Start, so ShowCount must
 * stay below 10.
 */
using UnityEngine;

public class Treasures : MonoBehaviour
{
    [SerializeField] private float InitPosX;

    [SerializeField] private Vector3 InitTransform;

    [SerializeField] private float DisplacementValue;

    private GameObject[] receive;

    //生成する物
    [SerializeField] GameObject Maney;
    [SerializeField] GameObject Potion;
    [SerializeField] GameObject Ruby;
    [SerializeField] GameObject Stone;

    private int ShowCount;

    private int RenderCount;


    void Start()
    {
        receive = new GameObject[10];
    }


    public void SetTreasure(int treasureType)
    {
        if (treasureType == 0)
        {
            //受け入れさせてPrefabを変更する
            receive[ShowCount] = Instantiate(Maney);
        }
        else if (treasureType == 1)
        {
            receive[ShowCount] = Instantiate(Potion);
        }
        else if (treasureType == 2)
        {
            receive[ShowCount] = Instantiate(Ruby);
        }
        else if (treasureType == 3)
        {
            receive[ShowCount] = Instantiate(Stone);
        }



        receive[ShowCount].transform.SetParent(transform);

        receive[ShowCount].GetComponent<Animator>().Play("TreasureGet",0,0);

        receive[ShowCount].transform.position = transform.position;

        var localScale = receive[ShowCount].transform.localScale;
        localScale.x = 1;
        localScale.y = 1;
        localScale.z = 1;
        receive[ShowCount].transform.localScale = localScale;


        Vector3 localPos = InitTransform;

        // At the sixth icon (ShowCount 5) a second row begins at local y -100 with RenderCount
        // back at 0. That icon keeps the old InitTransform x, while later icons start from x -240.
        if (ShowCount == 5)
        {
            localPos.y = -100.0f;
            InitTransform = new Vector3(-240.0f, -100.0f, 0);
            RenderCount = 0;
        }

        localPos.x += RenderCount * DisplacementValue;

        receive[ShowCount].transform.localPosition = localPos;

        RenderCount++;

        ShowCount++;
    }


}
