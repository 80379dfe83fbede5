/*
 * Serializable holder of one player's arcade-mode state: rank, nickname, score, ticket and season
 * counters and reward-claim states, with placeholder defaults until it is filled.
 */
using UnityEngine;

[System.Serializable]
public class ArcadeInfo
{
    public int rank = 99999;
    public string nickName = "None";
    public int playerID = -1;
    public int playerGrade = -1;
    public int score;
    public int weaponType;
    public int countSeason = 1;
    public int countTicket = 5;
    public int stateReceiveSeasonReward;
    public int stateReceiveDailyReward;
    public int countPlay;
    public int seasonLeftTime;
}
