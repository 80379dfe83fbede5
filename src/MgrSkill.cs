using System.Collections.Generic;

/// <summary>
/// The squad's unlocked skills keyed by skill id as text ("9901", "2302", ...).
/// </summary>
public class MgrSkill : Singleton<MgrSkill>
{
    public Dictionary<string, PlayerSkillInfo> skillDatas = new Dictionary<string, PlayerSkillInfo>();

    /// <summary>
    /// Rebuilt from every squad member's skills whose unlock level the member has reached.
    /// </summary>
    public void SetSkillData()
    {
        skillDatas.Clear();

        List<PlayerInfo> _listPlayer = Singleton<World>.Instance.listPlayer;

        for (int i = 0; i < _listPlayer.Count; i++)
        {
            for (int j = 0; j < _listPlayer[i].listSkills.Count; j++)
            {
                PlayerSkillInfo _skill = _listPlayer[i].listSkills[j];

                if (_skill.unlockLevel > _listPlayer[i].playerLevel)
                {
                    continue;
                }

                // When several members have the same skill, the one with the highest first value counts.
                string _key = _skill.skillID.ToString();
                if (!skillDatas.ContainsKey(_key) || skillDatas[_key].value_01 < _skill.value_01)
                {
                    skillDatas[_key] = _skill;
                }
            }
        }
    }
}
