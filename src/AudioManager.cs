/*
 * Plays sounds through a pool of AudioSource components added to the manager's own GameObject,
 * reusing any source that has finished before adding another. PlaySwichMusic copies the chosen
 * clip from OptionalAudioCp into the single slot of AudioCp and plays slot 0. The static methods
 * read clips through Instance, so Awake must have run first. A mute switch is kept in PlayerPrefs
 * under "SoundSwitch" and applied through AudioListener.volume and each source's volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public AudioClip[] OptionalAudioCp;  //备选音乐
    private AudioClip[] AudioCp = new AudioClip[1];  //当前音乐
    /// <summary>
    /// Static pool; each entry is a component that Play added to Instance's GameObject.
    /// </summary>
    private static List<AudioSource> AudioSrc = new List<AudioSource>();  //播放完剩下的放在这里等待下一次播放

    public static bool Switch{
        // A missing key counts as 1, so sound starts on.
        get{if(PlayerPrefs.GetInt("SoundSwitch",1)==1){return true;}else{return false;}
        }
        set{
            if(value){AudioListener.volume = 1;}
            else{AudioListener.volume = 0;}
            // Stores the listener volume cast to int, which is 1 or 0 here and so matches the
            // getter's test for 1.
            PlayerPrefs.SetInt("SoundSwitch",(int)AudioListener.volume);
        }
    }

    /// <summary>
    /// For example, PlaySwichMusic(1) overwrites slot 0 with OptionalAudioCp[1] and plays it
    /// without looping.
    /// </summary>
    public void PlaySwichMusic(int id)
    {
        AudioCp[0]=OptionalAudioCp[id];
        Play(0);
    }

    public static bool IsPlaying
    {
        get
        {
            // True as soon as any pooled source plays; an empty pool gives false.
            for (int i = 0; i < AudioSrc.Count; i++)
            {
                if (AudioSrc[i].isPlaying)
                {
                    return true;
                }

            }
            return false;
        }
    }

    void Awake()
    {
        Instance = this;
        if (Switch)
        {
            Debug.Log("Switch On"+ AudioManager.Switch);
            AudioListener.volume=1;
        }
        else{
            Debug.Log("Switch Off"+AudioManager.Switch);
            AudioListener.volume=0;
        }
    }
    /// <summary>
    /// The first idle source in pool order is reused, so the pool grows only while every source is
    /// busy.
    /// </summary>
    private static void Play(int id, bool loop = false)//播放音乐方法
    {
        for (int i = 0; i < AudioSrc.Count; i++)
        {
            if (AudioSrc[i].isPlaying == false)
            {
                AudioSrc[i].clip = Instance.AudioCp[id];
                AudioSrc[i].volume = VolumeCtrl(id);
                AudioSrc[i].loop = loop;
                AudioSrc[i].Play();
                return;
            }
        }
        // Every source is busy (or there is none yet), so a new one is added and plays the clip.
        AudioSrc.Add(Instance.gameObject.AddComponent<AudioSource>());
        AudioSrc[AudioSrc.Count - 1].playOnAwake = false;
        AudioSrc[AudioSrc.Count - 1].clip = Instance.AudioCp[id];
        AudioSrc[AudioSrc.Count - 1].volume = VolumeCtrl(id);
        AudioSrc[AudioSrc.Count - 1].loop = loop;
        AudioSrc[AudioSrc.Count - 1].Play();
    }
    public static void Stop(int id)//暂停循环音乐
    {
        for (int i = 0; i < AudioSrc.Count; i++)
        {
            // Matches by clip reference, and AudioCp holds one clip, so Stop(0) stops only sources
            // playing the clip PlaySwichMusic chose last.
            if (AudioSrc[i].isPlaying == true && AudioSrc[i].clip == Instance.AudioCp[id])
            {
                AudioSrc[i].Stop();
            }
        }
    }
    /// <summary>
    /// The id is not read; the result is 0 while the switch is off and 1 otherwise.
    /// </summary>
    private static float VolumeCtrl(int id)//控制声音大小
    {
        if (!Switch)
        {
            return 0;
        }
        return 1;
    }
}
