using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// The search's time limit: timeLeft counts down one second per second of game time.
/// </summary>
public class CtrGameTimer : MonoBehaviour
{
    public int timeLeft;
    public TextMeshProUGUI textTime;

    IEnumerator Start()
    {
        ShowTime();

        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (timeLeft > 0)
            {
                timeLeft--;
                ShowTime();
            }
        }
    }

    public void AddTime(int _seconds)
    {
        timeLeft += _seconds;
        ShowTime();
    }

    private void ShowTime()
    {
        textTime.text = string.Format("{0:00}:{1:00}", timeLeft / 60, timeLeft % 60);
    }
}
