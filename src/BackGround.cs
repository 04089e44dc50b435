/*
 * Scrolls and swaps a battle background drawn as a RawImage. Each BgUpdate call reads the
 * BattleManager found at Start. On stage clear, or when the witch is dead, it pins the UV offset
 * to the origin. Outside an encounter it slides the texture horizontally. The load methods build a
 * path under Resources from a stage or file number, unload the previous texture and assign the new
 * one; the serialized Type decides whether this object shows the front or the back layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGround : MonoBehaviour
{
    float uvRectX;
    Renderer bgRender;
    public float speed = 1f;
    float backTime;
    BattleManager manager;
    RawImage BgImage;
    [SerializeField]
    Type type;
    /// <summary>
    /// Current two-digit background number; the Set methods advance it before loading and the Init
    /// methods overwrite it.
    /// </summary>
    int fileCount = 1;

    void Awake()
    {

    }
    void Start()
    {

        bgRender = GetComponent<Renderer>();
        manager = FindObjectOfType<BattleManager>();
        BgImage = GetComponent<RawImage>();
        ChangeScreen();
    }

    void ChangeScreen()
    {
        Vector2 origin = new Vector2(0, 0);
        var raw = BgImage.uvRect;
        raw.x = origin.x;
        raw.y = origin.y;
        BgImage.uvRect = raw;
    }

    public void BgUpdate()
    {
        backTime = Time.deltaTime;
        // These resets leave uvRectX untouched, so scrolling later resumes from the stored offset.
        if (manager.isStageClear)
        {
            var raw = BgImage.uvRect;
            raw.x =0;
            raw.y = 0;
            BgImage.uvRect = raw;
            return;
        }

        if (!manager.WitchAlive())
        {
            var raw = BgImage.uvRect;
            raw.x = 0;
            raw.y = 0;
            BgImage.uvRect = raw;
            return;
        }

        if (!manager.isEncount)//背景スクロール
        {
            // With speed 1 the offset grows by one texture width per second and wraps back below
            // 1, so 0.98 + 0.05 becomes 0.03.
            uvRectX += speed * backTime;
            if (uvRectX >= 1)
            {
                uvRectX -= 1;
            }

            Vector2 pos = new Vector2(uvRectX, 0);
            var raw = BgImage.uvRect;
            raw.x = pos.x;
            raw.y = pos.y;
            BgImage.uvRect = raw;

        }

    }
    public void SetBackgroundFront()
    {
        // Incremented before loading, so from file 3 this loads Battle_bg/04_02; numbers of 10 and
        // above are used without a leading zero.
        fileCount++;
        Texture tex;
        if (fileCount < 10)
        {
            tex = Resources.Load<Texture>("Battle_bg/0" + fileCount.ToString() + "_02");
        }
        else
        {
            tex = Resources.Load<Texture>("Battle_bg/" + fileCount.ToString() + "_02");
        }
        if (BgImage.texture != null)
        {
            Resources.UnloadAsset(BgImage.texture);
        }
        BgImage.texture = tex;
    }

    public void SetBackgroundBack()
    {

        fileCount++;
        Texture tex;
        if (fileCount < 10)
        {
            tex = Resources.Load<Texture>("Battle_bg/0" + fileCount.ToString() + "_01");
        }
        else
        {
            tex = Resources.Load<Texture>("Battle_bg/" + fileCount.ToString() + "_01");
        }
        if (BgImage.texture != null)
        {
            Resources.UnloadAsset(BgImage.texture);
        }
        BgImage.texture = tex;
        
    }

    public void InitBgFront(int stagevalue)
    {
        // Sets the number directly, so stage 7 loads Battle_bg/07_02 without advancing.
        fileCount = stagevalue;
        Texture tex;
        if (fileCount < 10)
        {
            tex = Resources.Load<Texture>("Battle_bg/0" + fileCount.ToString() + "_02");
        }
        else
        {
            tex = Resources.Load<Texture>("Battle_bg/" + fileCount.ToString() + "_02");
        }
        if (BgImage.texture != null)
        {
            Resources.UnloadAsset(BgImage.texture);
        }

        BgImage.texture = tex;
    }

    public void InitBgBack(int stagevalue)
    {
        fileCount = stagevalue;
        Texture tex;
        if (fileCount < 10)
        {
            tex = Resources.Load<Texture>("Battle_bg/0" + fileCount.ToString() + "_01");
        }
        else
        {
            tex = Resources.Load<Texture>("Battle_bg/" + fileCount.ToString() + "_01");
        }
        if (BgImage.texture != null)
        {
            Resources.UnloadAsset(BgImage.texture);
        }
        BgImage.texture = tex;
    }

    /// <summary>
    /// Builds Battle_Bg/area_part plus a layer suffix. Stage 35 gives area 3+1 = 4, and units 1 to
    /// 5 give part _01, so the path is Battle_Bg/04_01. Stage 37 gives part _02, since units 6 to 9
    /// use that part.
    /// </summary>
    public void SetStageNum(int value)
    {
        int tenNum = value;
        int onceNum = tenNum % 10;
        tenNum = tenNum / 10;
        int areaNum = tenNum % 10;
        areaNum += 1;

        string str = "Battle_Bg/";

        // A stage ending in 0 belongs to the previous area and uses part _03: stage 40 gives area
        // 4+1-1 = 4, which is Battle_Bg/04_03.
        if (onceNum == 0)
        {
            areaNum -= 1;
        }

        // Hundreds wrap the tens digit to 0, so stage 100 would give area 0; it is set to 10
        // instead.
        if (value % 100 == 0)
        {
            areaNum = 10;
        }

        str += string.Format("{0:D2}", areaNum);

        switch (onceNum)
        {
            case 0:
                str += "_03";
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                str += "_01";
                break;

            case 6:
            case 7:
            case 8:
            case 9:
                str += "_02";
                break;

        }

        // The serialized Type adds the layer suffix: _01 for Back and _02 for Front.
        switch (type)
        {
            case Type.Back:
                str += "_01";
                break;
            case Type.Front:
                str += "_02";
                break;
        }

        if (BgImage.texture != null)
        {
            Resources.UnloadAsset(BgImage.texture);
        }
        BgImage.texture = Resources.Load<Texture>(str);
    }
    enum Type
    {
        Front,
        Back
    }
}
