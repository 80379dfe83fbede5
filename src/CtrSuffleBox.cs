using UnityEngine;

/// <summary>
/// The seven reward boxes of a search result.
/// </summary>
public class CtrSuffleBox : MonoBehaviour
{
    public SuffleItemBox[] itemBox;
}
