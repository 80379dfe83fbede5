/*
 * Serializable record of one reward item: image index, id, name, count and rate ranges, plus a
 * separate count.
 */
using UnityEngine;
using System;

#region MapRewardItemData
[Serializable]
public class MapRewardItemData
{
    public int img_index;
    public int item_id;
    public string item_name = string.Empty;

    public int count_min;
    public int count_max;

    public int rate_min;
    public int rate_max;

    // DB 외 추가컬럼
    public int count;
}
#endregion
