using UnityEngine;

/// <summary>
/// Keeps the playing background music and ambience; clips are not played here, each request is
/// logged.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public string nameBGM = string.Empty;
    public string nameSubBGM = string.Empty;

    public void PlayBGM(string _name)
    {
        nameBGM = _name;
        Debug.Log("PlayBGM " + _name);
    }

    public void PlaySubBGM(string _name)
    {
        nameSubBGM = _name;
        Debug.Log("PlaySubBGM " + _name);
    }

    public void PlayEffect(string _name)
    {
        Debug.Log("PlayEffect " + _name);
    }

    public void PauseBGM()
    {
        Debug.Log("PauseBGM " + nameBGM);
    }

    public void PauseSubBGM()
    {
        Debug.Log("PauseSubBGM " + nameSubBGM);
    }

    public void ResumeBGM()
    {
        Debug.Log("ResumeBGM " + nameBGM);
    }

    public void ResumeSubBGM()
    {
        Debug.Log("ResumeSubBGM " + nameSubBGM);
    }
}
