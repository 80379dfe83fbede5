using UnityEngine;

/// <summary>
/// The camp panel's tabs: 0 is the agit (base), 1 the survivors.
/// </summary>
public class CtrCampManages : MonoBehaviour
{
    public GameObject[] objTabs;

    public void SeletTap(int _index)
    {
        for (int i = 0; i < objTabs.Length; i++)
        {
            objTabs[i].SetActive(i == _index);
        }
    }
}
