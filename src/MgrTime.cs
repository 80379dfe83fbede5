using System;
using UnityEngine;

/// <summary>
/// The exp buff: effectExpBuff is its multiplier while it runs and 0 otherwise.
/// </summary>
public class MgrTime : Singleton<MgrTime>
{
    public int effectExpBuff;
    public DateTime endTimeExpBuff;

    /// <summary>
    /// The amount is minutes of real time ("x2 for 20"), kept as an end time like startTime_gift
    /// so that the buff outlasts a restart. A new buff replaces a running one.
    /// </summary>
    public void StartExpBuff(int _multiplier, int _minutes)
    {
        effectExpBuff = _multiplier;
        endTimeExpBuff = DateTime.Now.AddMinutes(_minutes);

        PlayerPrefs.SetInt("effectExpBuff", effectExpBuff);
        PlayerPrefs.SetString("endTime_ExpBuff", endTimeExpBuff.ToBinary().ToString());
    }

    /// <summary>
    /// Reads the stored buff back; one that has ended is dropped.
    /// </summary>
    public void InitData()
    {
        effectExpBuff = PlayerPrefs.GetInt("effectExpBuff", 0);

        string _endTime = PlayerPrefs.GetString("endTime_ExpBuff", "empty");
        if (_endTime == "empty")
        {
            effectExpBuff = 0;
            return;
        }

        endTimeExpBuff = DateTime.FromBinary(Convert.ToInt64(_endTime));
        CheckExpBuff();
    }

    public double GetRemainTimeExpBuff()
    {
        if (effectExpBuff == 0)
        {
            return 0d;
        }

        return endTimeExpBuff.Subtract(DateTime.Now).TotalSeconds;
    }

    void Update()
    {
        CheckExpBuff();
    }

    private void CheckExpBuff()
    {
        if (effectExpBuff != 0 && GetRemainTimeExpBuff() <= 0d)
        {
            effectExpBuff = 0;
            PlayerPrefs.SetInt("effectExpBuff", 0);
        }
    }
}
