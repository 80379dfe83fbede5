/// <summary>
/// Two battle modes, StageMode and SearchMode, numbered 0 and 1 by default.
/// </summary>
public enum BattleMode_Type
{
    StageMode,
    SearchMode
}
