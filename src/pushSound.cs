/*
 * Volume button for music or sound effects, chosen by type. A push then release asks AudioManager
 * to change that volume, reads the new level back and shows the matching icon. Levels 0 to 3 map
 * to the Off, Low, Middle and High sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class pushSound : MonoBehaviour
{
    private enum Type
    {
        BGM,
        SE
    };

    [SerializeField]
    Type type;

    public Sprite Off;
    public Sprite Low, Middle, High;

    Image sound;
    Animator animator;

    int volume;

    bool hit;
    // Use this for initialization
    void Start()
    {
        sound = GetComponent<Image>();
        animator = GetComponent<Animator>();
        // Middle stays shown if the stored level falls outside 0 to 3, since SetVolumeImage has no
        // default case.
        sound.sprite = Middle;
        if(type == Type.BGM)
        {
            volume = Singleton<AudioManager>.Instance.GetBgmVolume();
        }
        else
        {
            volume = Singleton<AudioManager>.Instance.GetSeVolume();
        }
        SetVolumeImage();
    }

    public void SoundButton()
    {
        if (hit == false)
        {
            return;
        }
        animator.SetTrigger("release");
        if(type == Type.BGM)
        {
            // The new level is read back from AudioManager, not computed here, so the icon follows
            // whatever ChangeBgmVolume sets.
            Singleton<AudioManager>.Instance.ChangeBgmVolume();
            volume = Singleton<AudioManager>.Instance.GetBgmVolume();
        }
        else
        {
            Singleton<AudioManager>.Instance.ChangeSeVolume();
            volume = Singleton<AudioManager>.Instance.GetSeVolume();
        }
        SetVolumeImage();
    }

    private void SetVolumeImage()
    {
        switch (volume)
        {
            case 0:
                sound.sprite = Off;
                break;
            case 1:
                sound.sprite = Low;
                break;
            case 2:
                sound.sprite = Middle;
                break;
            case 3:
                sound.sprite = High;
                break;
        }
    }

    public void ButtonPush()
    {
        hit = true;
        animator.SetTrigger("push");
    }

    public void ButtonLeave()
    {
        hit = false;
        animator.SetTrigger("normal");
    }
}
