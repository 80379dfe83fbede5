using UnityEngine;
using TMPro;

/// <summary>
/// The lobby's survival stock: food and water against their store capacity, and what the squad
/// eats and drinks each day.
/// </summary>
public class LobbyMain_SurvivalInfo : MonoBehaviour
{
    public TextMeshProUGUI textFood;
    public TextMeshProUGUI textWater;
    public TextMeshProUGUI textWasteFood;
    public TextMeshProUGUI textWasteWater;

    public void SetData()
    {
        World _world = Singleton<World>.Instance;
        int _wasteFood = 0;
        int _wasteWater = 0;

        for (int i = 0; i < _world.listPlayer.Count; i++)
        {
            _wasteFood += _world.listPlayer[i].GetWasteFood();
            _wasteWater += _world.listPlayer[i].GetWasteWater();
        }

        textFood.text = _world.countFood.ToString() + "/" + _world.totalCountFood.ToString();
        textWater.text = _world.countWater.ToString() + "/" + _world.totalCountWater.ToString();
        textWasteFood.text = "-" + _wasteFood.ToString();
        textWasteWater.text = "-" + _wasteWater.ToString();
    }
}
