/*
 * Distance achievement check. update marks the sprinter achievement once the stored total length
 * reaches Achievements.SPRINTER_LENGTH.
 */
using UnityEngine;

class Sprinter : IAchievements
{
    PlayerLogic playerLogic;

    public Sprinter(PlayerLogic playerLogic)
    {
    }

    public void update()
    {
        if (DataMgr.Instance.uData.isSprinterAchieved == true) {
            return;
        }

        if (DataMgr.Instance.uData.totalLength < Achievements.SPRINTER_LENGTH) {
            return;
        }
        
        // isAchievementsViewed is left unchanged here.
        DataMgr.Instance.uData.isSprinterAchieved=true;
    }
}
