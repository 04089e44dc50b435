/*
 * Builds an enemy's sprite frames from Resources textures. For a monster id it loads four attack,
 * two wait and four walk textures and wraps each in a 120 by 120 sprite. Awake must run first: it
 * prepares the action names, frame suffixes and arrays that IdToMonsterSpriteSet fills. Start
 * loads id 03.
 */
using UnityEngine;

[System.Serializable]
class EnemySprite
{
    public Sprite[] atk;
    public Sprite[] wait;
    public Sprite[] walk;
}

public class EnemeyCreate : MonoBehaviour
{
    const float offSetRectX = 120;
    const float offSetRectY = 120;

    public Texture2D texture;

    [SerializeField]
    EnemySprite EnemySpritePkg;

    SpriteRenderer spriteRender;
    string[] ActionName;
    string[] patern;
    [SerializeField]
    Animation EnemyAnimation;
    AnimationClip enemyClip;

    private void Awake()
    {
        ActionName = new string[3];
        ActionName[0] = "attack";
        ActionName[1] = "wait";
        ActionName[2] = "walk";
        patern = new string[4];
        patern[0] = "01";
        patern[1] = "02";
        patern[2] = "03";
        patern[3] = "04";
        spriteRender = GetComponent<SpriteRenderer>();
        EnemySpritePkg.atk = new Sprite[4];
        EnemySpritePkg.wait = new Sprite[2];
        EnemySpritePkg.walk = new Sprite[4];
    }


    // Use this for initialization
    void Start()
    {

        IdToMonsterSpriteSet("03");
        return;
    }

    void IdToMonsterSpriteSet(string id)
    {
        for (int i = 0; i < 4; i++)
        {
            // Example: id 03 and the first attack frame give the path monster/03_attack01.
            string path = "monster/" + id + "_" + ActionName[0] + patern[i];
            texture = Resources.Load<Texture2D>(path);
            // The rect starts at the texture origin and the pivot is zero, so each sprite uses the
            // lower-left 120 by 120 pixels and is anchored at its bottom-left corner.
            EnemySpritePkg.atk[i] = Sprite.Create(texture, new Rect(0, 0, offSetRectX, offSetRectY), Vector2.zero);
        }

        for (int i = 0; i < 2; i++)
        {
            string path = "monster/" + id + "_" + ActionName[1] + patern[i];
            texture = Resources.Load<Texture2D>(path);
            EnemySpritePkg.wait[i] = Sprite.Create(texture, new Rect(0, 0, offSetRectX, offSetRectY), Vector2.zero);
        }

        for (int i = 0; i < 4; i++)
        {
            string path = "monster/" + id + "_" + ActionName[2] + patern[i];
            texture = Resources.Load<Texture2D>(path);
            EnemySpritePkg.walk[i] = Sprite.Create(texture, new Rect(0, 0, offSetRectX, offSetRectY), Vector2.zero);
        }
        // The sprites keep their textures; only this reference is dropped.
        texture = null;
    }
}
