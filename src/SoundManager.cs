using UnityEngine;

/// <summary>
/// Keeps the playing background music and ambience and whether each is paused; clips are not
/// played here, each request is logged.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public string nameBGM = string.Empty;
    public string nameSubBGM = string.Empty;
    public bool bPauseBGM;
    public bool bPauseSubBGM;

    public void PlayBGM(string _name)
    {
        nameBGM = _name;
        bPauseBGM = false;
        Debug.Log("PlayBGM " + _name);
    }

    public void PlaySubBGM(string _name)
    {
        nameSubBGM = _name;
        bPauseSubBGM = false;
        Debug.Log("PlaySubBGM " + _name);
    }

    public void PlayEffect(string _name)
    {
        Debug.Log("PlayEffect " + _name);
    }

    public void PauseBGM()
    {
        bPauseBGM = true;
        Debug.Log("PauseBGM " + nameBGM);
    }

    public void PauseSubBGM()
    {
        bPauseSubBGM = true;
        Debug.Log("PauseSubBGM " + nameSubBGM);
    }

    public void ResumeBGM()
    {
        bPauseBGM = false;
        Debug.Log("ResumeBGM " + nameBGM);
    }

    public void ResumeSubBGM()
    {
        bPauseSubBGM = false;
        Debug.Log("ResumeSubBGM " + nameSubBGM);
    }
}
