using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works as a toggle button for battle speed. Its state is saved in PlayerPrefs under
/// "BattleSpeed". Push flips the flag, swaps the sprite, applies a time scale of 2 or 1 and saves
/// the flag. Other scripts call GetSpeed to restore the time scale after a pause and call
/// SetRaycast to block the button.
/// </summary>
public class SpeedUp : Singleton<SpeedUp>
{
    bool isSpeedUp;
    [SerializeField] Sprite speedUp;
    [SerializeField] Sprite speedNormal;
    Image tex;
    /// <summary>
    /// Only SpeedSet changes this value; Start restores just the flag and the sprite.
    /// </summary>
    float Speed=1.0f;
    // Start is called before the first frame update
    public void Start()
    {
        tex = GetComponent<Image>();
        // The saved string comes from bool.ToString ("True" or "False"), and bool.Parse accepts it
        // without regard to case.
        isSpeedUp = bool.Parse(PlayerPrefs.GetString("BattleSpeed","false"));
        TexSet();


    }
    public bool GetSppedUp()
    {
        return isSpeedUp;
    }
    public float GetSpeed()
    {
        return Speed;
    }
    public void SetRaycast(bool value)
    {
        // Turning this off makes the button image ignore clicks.
        tex.raycastTarget = value;
    }
    void TexSet()
    {
        if (isSpeedUp)
        {
            tex.sprite = speedUp;
        }
        else
        {
            tex.sprite = speedNormal;
        }
    }
    public void SpeedSet()
    {
        if (isSpeedUp)
        {
            Speed = 2.0f;
        }
        else
        {
            Speed = 1.0f;
        }
        Time.timeScale = Speed;
    }

    public void Push()
    {

        isSpeedUp=!isSpeedUp;
        Singleton<AudioManager>.Instance.PlaySE(SEIndex.ENTER);
        TexSet();
        SpeedSet();
        // The flag is saved after the speed is applied, so the next Start shows the matching
        // sprite.
        PlayerPrefs.SetString("BattleSpeed", isSpeedUp.ToString());
    }
}
