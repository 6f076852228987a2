/*
 * Plays sounds and looping scene music through one AudioSource per Enum_Music value, all held in
 * static fields. InitMusic must run first: it creates the clip pool, adds the sources to this
 * object and preloads bg1. Other clips are loaded from Resources by enum name on first use and
 * kept in the pool; when the pool calls HandleRemove, UnloadMusic clears every source holding that
 * clip and unloads the asset.
 */
using UnityEngine;
using MTProtocol;


public class MTMusicControl : MonoBehaviour {

    public static bool sInit = false;
    static JSONObject sSongData;
    static AudioSource[] sAudioSound;

    static Enum_Music sLastClickSound = Enum_Music.None;
    static float		sLastClickTime = 0.0f;

    static MTObjectPool<Enum_Music, AudioClip> sMusicPool;

    static string sMusicSourcePath = "music/";

    static AudioClip LoadMusic(Enum_Music curMusic)
    {
        // The path is the folder plus the enum name, for example music/bg1; only a clip that was
        // found is added to the pool.
        AudioClip cur_clip = (AudioClip)Resources.Load(sMusicSourcePath + curMusic.ToString());
        if(cur_clip != null)
        {
            sMusicPool.AddObject(curMusic, cur_clip);
        }
        return cur_clip;
    }

    public void InitMusic()
    {
        sMusicPool = new MTObjectPool<Enum_Music, AudioClip>(10);
        sMusicPool.HandleRemove = new MTObjectPool<Enum_Music, AudioClip>.HandleFunc(UnloadMusic);
        // Indexed by the enum's integer value; the slots up to None stay null, and UnloadMusic
        // skips them.
        sAudioSound = new AudioSource[(int)Enum_Music.Num];

        for(int i = ((int)Enum_Music.None) + 1; i < (int)Enum_Music.Num; i++)
        {
            sAudioSound[i] = gameObject.AddComponent<AudioSource>();
            switch((Enum_Music)i)
            {
                // Only bg1 is loaded here; every other source gets its clip when it is first
                // played.
                case Enum_Music.bg1:
					sAudioSound[i].clip = LoadMusic((Enum_Music)i);
					break;
            }
        }
        // The play methods return early until this is set.
        sInit = true;
    }

    void UnloadMusic(AudioClip cur_audio)
    {
        for (int i = 0; i < sAudioSound.Length; i++)
        {
            if (sAudioSound[i] == null) continue;
            if (sAudioSound[i].clip == cur_audio)
            {
                sAudioSound[i].clip = null;
            }
        }
        Resources.UnloadAsset(cur_audio);
    }

    /// <summary>
    /// Matches the string against the enum names; an unknown name plays nothing.
    /// </summary>
    public static void PlayClickSound(string curSound)
    {
        for (int i = ((int)Enum_Music.None) + 1; i < (int)Enum_Music.Num; i++)
        {
            if (curSound == ((Enum_Music)i).ToString())
            {
                PlayClickSound((Enum_Music)i);
                break;
            }
        }
    }

    public static void PlayClickSound(Enum_Music curEnum)
    {
        // Needs both the global sound flag and InitMusic. The pooled clip is used if there is one;
        // otherwise the clip is loaded and pooled.
        if (!MTMainWindowHandle.sHasSound) return;
        if (!sInit) return;

        AudioClip cur_clip = null;
        if (sMusicPool.GetObject(curEnum, ref cur_clip))
        {
            sAudioSound[(int)curEnum].clip = cur_clip;
        }
        else
        {
            sAudioSound[(int)curEnum].clip = LoadMusic(curEnum);
        }

        if (sAudioSound[(int)curEnum].clip == null) return;
        sAudioSound[(int)curEnum].Play();
    }

    static string EnumToString(Enum_Music curMusic)
    {
        return curMusic.ToString();
    }

    /// <summary>
    /// Sets the pitch of the matching source. It doesn't check sInit, so InitMusic must have run
    /// first; the same holds for the StopSound methods.
    /// </summary>
    public static void SetSpeed(string curMusic, float speed)
    {
        for (int i = ((int)Enum_Music.None) + 1; i < (int)Enum_Music.Num; i++)
        {
            if (curMusic == ((Enum_Music)i).ToString())
            {
                sAudioSound[i].pitch = speed;
                break;
            }
        }
    }

    public static void StopSound(string cur_sound)
    {
        for (int i = ((int)Enum_Music.None) + 1; i < (int)Enum_Music.Num; i++)
        {
            if (cur_sound == ((Enum_Music)i).ToString())
            {
                StopSound((Enum_Music)i);
                break;
            }
        }
    }

    public static void StopSound(Enum_Music curMusic)
    {
        if (sAudioSound[(int)curMusic].isPlaying)
        {
            sAudioSound[(int)curMusic].Stop();
        }
    }

    // scene music utility
    public static void PlaySceneMusic(Enum_Music curEnum)
    {
        // Scene music follows the saved music setting rather than MTMainWindowHandle.sHasSound,
        // and it loops.
        bool is_play_music = CConfiguration.GetConfigBool(ConfigurationNameType.MUSIC_SETTING);
        if(!is_play_music) return;
        if (!sInit) return;

        AudioClip cur_clip = null;
        if (sMusicPool.GetObject(curEnum, ref cur_clip))
        {
            sAudioSound[(int)curEnum].clip = cur_clip;
        }
        else
        {
            sAudioSound[(int)curEnum].clip = LoadMusic(curEnum);
        }

        if (sAudioSound[(int)curEnum].clip == null) return;

        sAudioSound[(int)curEnum].loop = true;
        sAudioSound[(int)curEnum].Play();
    }

    public static void StopSceneMusic(Enum_Music curMusic)
    {
        if (sAudioSound[(int)curMusic].isPlaying)
        {
            sAudioSound[(int)curMusic].Stop();
        }
    }
}
