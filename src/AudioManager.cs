/*
 * Plays the game's music and sound effects through one object that survives scene loads. Awake
 * adds one looping AudioSource for music and sixteen for effects, and applies the music and effect
 * levels saved in PlayerPrefs. The Change methods step a level through the four-entry VolumeData
 * table, apply it to the sources and save it again. The music methods share BGMsource and use its
 * clip as the sign that a track is loaded. Effects go to whichever of the sixteen sources is idle.
 */
using UnityEngine;

//BGMのインデックス
public class BGMIndex
{
    /// <summary>
    /// Positions in the BGM clip array assigned on this component; PlayBattleBgm chooses among the
    /// three battle tracks by area.
    /// </summary>
    public const int TITLE = 0;
    public const int BASE = 1;
    public const int BATTLE1 = 2;
    public const int BATTLE2 = 3;
    public const int BATTLE3 = 4;
    public const int RESULT = 5;
}

//SEのインデックス
public class SEIndex
{
    /// <summary>
    /// Positions in the SE clip array; an index beyond that array makes PlaySE do nothing.
    /// </summary>
    public const int ENTER = 0;
    public const int CANCEL = 1;
    public const int TAB=2;
    public const int SKILLCHANT=3;
    public const int ATTACKUP=4;
    public const int GUARDUP=6;
    public const int ATTACKUP2=8;
    public const int SWORDSKILL1=9;
    public const int SWORDSKILL2=10;
    public const int SWORDSKILL3=11;
    public const int SPEARSKILL1=12;
    public const int SPEARSKILL2=13;
    public const int SPEARSKILL3=15;
    public const int WITCHSKILL1=16;
    public const int WITCHSKILL1HIT=17;
    public const int WITCHSKILL2=18;
    public const int WITCHSKILL2HIT=19;
    public const int WITCHSKILL3=20;
    public const int RECOVERY=21;
    public const int GETMANEY=22;
    public const int PLAYERDEAD=23;
    public const int MONSTERDEAD=24;
    public const int BOSSDEAD=25;
    public const int BOSSAPPER=26;
    public const int STAGECLEAR=27;
    public const int STAGEFAILURE=28;
    public const int HIT = 29;//攻撃時の衝撃音
    public const int WINDOWOPEN=30;
    public const int POWERUP = 31;
    public const int OPEANING = 32;
    public const int METAL1 = 33;
    public const int METAL2 = 34;
}

[System.Serializable]
public class Volume
{
    /// <summary>
    /// Level indexes 0 to 3 into VolumeData, not the volumes themselves.
    /// </summary>
    public int BGM;
    public int SE;
}

public class AudioManager : Singleton<AudioManager>
{
    private AudioSource BGMsource;
    public AudioClip[] BGM;
    public AudioClip[] SE;
    /// <summary>
    /// Sixteen sources let up to sixteen effects sound at once; a request while all of them are
    /// playing is dropped by PlaySE.
    /// </summary>
    private AudioSource[] SEsources = new AudioSource[16];//SE再生用AudioSource
    /// <summary>
    /// Volume per level: level 0 is silent and level 3 is full; the default saved level 2 gives
    /// 0.5.
    /// </summary>
    private float[] VolumeData = { 0, 0.2f, 0.5f,1.0f };
    private Volume volume = new Volume();

    void Awake()
    {
        // Counts every object tagged AudioManager; when more than one exists this copy is
        // destroyed, otherwise it is kept across scene changes.
        GameObject[] audioManager = GameObject.FindGameObjectsWithTag("AudioManager");
        if (audioManager.Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        // The saved levels are used directly as VolumeData indexes, so they must stay within 0 to
        // 3.
        BGMsource = gameObject.AddComponent<AudioSource>();
        //bgmの音量取得
        volume.BGM = PlayerPrefs.GetInt("VolumeBGM",2);
        //音量登録
        BGMsource.volume = VolumeData[volume.BGM];
        //ループ再生
        BGMsource.loop = true;

        //seの音量取得
        volume.SE = PlayerPrefs.GetInt("VolumeSE",2);
        //音量登録
        float se = VolumeData[volume.SE];
        //AudioSource追加
        for (var i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
            SEsources[i].volume = se;
        }
    }
    //BGM音量取得
    public int GetBgmVolume()
    {
        return volume.BGM;
    }
    //SE音量取得
    public int GetSeVolume()
    {
        return volume.SE;
    }

    public void ChangeBgmVolume()
    {
        Debug.Log("ChangeBGMVolume");
        // Cycles through 0, 1, 2, 3 and back to 0; level 3 wraps to 0, which mutes the music.
        volume.BGM++;
        if(volume.BGM > 3)
        {
            volume.BGM = 0;
        }
        //音量変更
        SetBgmVolume(VolumeData[volume.BGM]);
        //記憶装置に保存
        PlayerPrefs.SetInt("VolumeBGM",volume.BGM);
        PlayerPrefs.Save();
    }

    public void ChangeSeVolume()
    {
        Debug.Log("ChangeSEVolume");
        volume.SE++;
        if (volume.SE > 3) {
            volume.SE = 0;
        }
        // Same cycle as the music level, applied to all sixteen effect sources before it is saved.
        SetSeVolume(VolumeData[volume.SE]);
         //記憶装置に保存
        PlayerPrefs.SetInt("VolumeSE",volume.SE);
        PlayerPrefs.Save();
    }

    //se音量設定
    void SetSeVolume(float value)
    {
        foreach (var se in SEsources)
        {
			se.volume = value;
        }
    }

    //bgm音量設定
    void SetBgmVolume(float value)
    {
        BGMsource.volume = value;
    }

    public void PlayBGM(int index)
    {
        // Out-of-range indexes are ignored instead of throwing.
        if (0 > index || BGM.Length <= index)
        {
            return;
        }

		// Asking for the track that is already loaded leaves it playing without restarting it.
		if(BGMsource.clip == BGM[index])
		{
			return;
		}
		
        BGMsource.Stop();
		BGMsource.clip = BGM[index];
        BGMsource.Play();
    }

    //遭遇バトル用BGM
    public void PlayBattleBgm(int NowStage)
    {
        // Maps a stage number to an area code. Stage 35 gives (35-1)/10 = 3, VOLCANO, so BATTLE2.
        // Stage 10 gives 9/10 = 0, GRASSLAND, so BATTLE1. Stage 101 gives 100/10 = 10, and 10 % 10
        // = 0.
        int num = NowStage - 1;
        num /= 10;
        num %= 10;

        //通常バトル
        switch (num)
        {
            //草原・森・砂漠・海
            case StageIndex.GRASSLAND:
            case StageIndex.FOREST:
            case StageIndex.DESERT:
            case StageIndex.SEA:
                PlayBGM(BGMIndex.BATTLE1);
                break;
            //山・岩場
            case StageIndex.ROCKAREA:
            case StageIndex.VOLCANO:
            case StageIndex.CAVE:
                PlayBGM(BGMIndex.BATTLE2);
                break;
            //氷・遺跡・島
            case StageIndex.SNOWFIELD:
            case StageIndex.REMAIS:
            case StageIndex.ISLAND:
                PlayBGM(BGMIndex.BATTLE3);
                break;
        }

    }

    public void StopBGM()
    {
        BGMsource.Stop();
        // Clearing the clip lets a later PlayBGM of the same track start again, and it makes
        // pause, resume and restart do nothing.
        BGMsource.clip = null;
    }

    public void PauseBGM()
    {
        if(BGMsource.clip != null)
        {
            BGMsource.Pause();
        }
    }

    public void UnPauseBGM()
    {
        if(BGMsource.clip != null)
        {
            BGMsource.UnPause();
        }
    }

    public void RestartBGM()
    {
        if(BGMsource.clip != null)
        {
            BGMsource.Stop();
            BGMsource.Play();
        }
    }

    public void PlaySE(int index)
    {
        if (0 > index || SE.Length <= index)
        {
            return;
        }

        //再生中のobjが無いか Loopで探す
        foreach (var se in SEsources)
        {
            // Takes the first source that is not playing and returns after using it, so one
            // request starts at most one sound.
            if (se.isPlaying == false)
            {
                se.clip = SE[index];
                se.PlayOneShot(SE[index]);//必ずorでここから下は処理されない
                return;
            }
        }
    }

    //【SE全停止】
	public void StopSE()
	{
		//再生中のobjが無いか Loopで探す
        foreach (var se in SEsources)
        {
            se.Stop();
            se.clip = null;
        }
	}
}
