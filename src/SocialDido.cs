/*
 * Sharing achievement check: each update call compares the stored share count with
 * Achievements.SOCIAL_DIDO_SHARE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook;
using Facebook.MiniJSON;

class SocialDido : IAchievements
{
    PlayerLogic playerLogic;

    public SocialDido(PlayerLogic playerLogic)
    {
    }

    public void update()
    {
        // The flag is tested first, so once the achievement is earned, later calls return at once.
        if (DataMgr.Instance.uData.isSocialDidoAchieved == true) {
            return;
        }

        if (DataMgr.Instance.uData.fbSharingCount < Achievements.SOCIAL_DIDO_SHARE) {
            return;
        }
        
        // Setting isAchievementsViewed to false marks the new achievement as not yet seen.
        DataMgr.Instance.uData.isSocialDidoAchieved=true;
        DataMgr.Instance.uData.isAchievementsViewed = false;
    }

    private void popup()
    {
    }
}
