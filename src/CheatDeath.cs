using UnityEngine;

class CheatDeath : IAchievements
{
    PlayerLogic playerLogic;

    public CheatDeath(PlayerLogic playerLogic)
    {
    }

    /// <summary>
    /// Unlocks once the run has been continued with a diamond, and clears the viewed flag so the new
    /// unlock is flagged as unseen.
    /// </summary>
    public void update()
    {
        if (DataMgr.Instance.uData.isCheatDeathAchieved == true) {
            return;
        }

        if (DataMgr.Instance.uData.continueCount < Achievements.CHEAT_DEATH_CONTINUE) {
            return;
        }

        DataMgr.Instance.uData.isCheatDeathAchieved=true;
        DataMgr.Instance.uData.isAchievementsViewed = false;
    }
}
