/*
 * Spider-kill achievement check. update compares the stored stage-1 level-2 spider kill count with
 * Achievements.STOMPER_OF_8_LEGS_KILLS.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook;
using Facebook.MiniJSON;

class StomperOf8Legs : IAchievements
{
    PlayerLogic playerLogic;

    public StomperOf8Legs(PlayerLogic playerLogic)
    {
    }

    public void update()
    {
        // Testing the achieved flag first makes every later call return without reading the kill
        // count.
        if (DataMgr.Instance.uData.isStomperOf8LegsAchieved == true) {
            return;
        }

        if (DataMgr.Instance.uData.spiderKillsStage1Level2 < Achievements.STOMPER_OF_8_LEGS_KILLS) {
            return;
        }
        
        // It also sets isAchievementsViewed to false.
        DataMgr.Instance.uData.isStomperOf8LegsAchieved=true;
        DataMgr.Instance.uData.isAchievementsViewed = false;
    }

    private void popup()
    {
    }
}
