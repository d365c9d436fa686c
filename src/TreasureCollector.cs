/*
 * Coin achievement check. update marks the treasure collector achievement once coinsPerStage
 * reaches Achievements.TREASURE_COLLECTOR_COIN.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook;
using Facebook.MiniJSON;

class TreasureCollector : IAchievements
{
    PlayerLogic playerLogic;

    public TreasureCollector(PlayerLogic playerLogic)
    {
    }

    public void update()
    {
        if (DataMgr.Instance.uData.isTreasureCollectorAchieved == true) {
            return;
        }

        // The comparison is strict: with a threshold of 100, a count of 99 returns here while 100
        // goes on to award.
        if (DataMgr.Instance.uData.coinsPerStage < Achievements.TREASURE_COLLECTOR_COIN) {
            return;
        }
        
        DataMgr.Instance.uData.isTreasureCollectorAchieved=true;
        DataMgr.Instance.uData.isAchievementsViewed = false;

    }

    private void popup()
    {
    }
}
