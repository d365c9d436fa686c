using UnityEngine;

class Explorer : IAchievements
{
    PlayerLogic playerLogic;

    public Explorer(PlayerLogic playerLogic)
    {
    }

    /// <summary>
    /// Unlocks once stage 4 has been completed, which opens endless mode in the menu, and clears the
    /// viewed flag so the new unlock is flagged as unseen.
    /// </summary>
    public void update()
    {
        if (DataMgr.Instance.uData.isExplorerAchieved == true) {
            return;
        }

        if (DataMgr.Instance.uData.completedStage < (int)Stage.STAGE4) {
            return;
        }

        DataMgr.Instance.uData.isExplorerAchieved=true;
        DataMgr.Instance.uData.isAchievementsViewed = false;
    }
}
