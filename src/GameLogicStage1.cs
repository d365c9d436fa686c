/*
 * Game logic for stage 1. It loads the enemy and effect prefabs and places spawned enemies at
 * fixed heights unless the spawn supplies one. It also runs the death sequence of flash, shake,
 * game over and a tumbling fall. Once, it shows a double-jump dialog that pauses play until the
 * done button is pressed. pause and resume switch the scrollers, the game manager and the player
 * animation together, and resume relies on pause having filled the scroller array first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogicStage1 : AbstractGameLogic
{
    /// <summary>
    /// Ranges per level, indexed by curLevel minus 1, for the gap between the flying and ground
    /// enemies in S1_C1.
    /// </summary>
    public float[] minDistance, maxDistance;

    private GameObject flyObject = null;
    private GameObject groundObject = null;

    public float groundY = -0.70f;

    private GameObject Spider;
    private GameObject Squarrel;
    private GameObject deadEffect = null;

    public float SpiderY = 0.1f;
    public float SquarrelY = 0.1f;
    public float flyY = 0.3f;
    public float fallingY = -400.0f;
    public float fallingX = -20.0f;
    public float fallingRotation = 20.0f;
    public float RangeWarning = 500.0f;

    private GameObject[] scrollers = null;

    public float doubleJumpDialogLength = 10f;
    private GameObject dialog;

    protected override void onGameLogicStart()
    {
        flyObject = Resources.Load("Prefabs/Level1/FlyObject") as GameObject;
        groundObject = Resources.Load("Prefabs/Level1/GroundObject") as GameObject;
        Spider = Resources.Load("Prefabs/Level2/Spider") as GameObject;
        Squarrel = Resources.Load("Prefabs/Level2/Squarrel") as GameObject;
        deadEffect = Resources.Load("Prefabs/DeadEffect") as GameObject;
    }

    protected override void onSpwanObject(SpwanConfig.ObjectType type, Vector3 pos, bool SetY)
    {
        switch (type)
        {
            case SpwanConfig.ObjectType.None:
                break;
            case SpwanConfig.ObjectType.S1_M1:
                // When SetY is true, the spawner's y is kept; when false, it is replaced by the
                // type's fixed height.
                if (!SetY)
                    pos.y = flyY;
                addGameObject(flyObject, pos, Quaternion.identity);
                break;
            case SpwanConfig.ObjectType.S1_M2:
                if (!SetY)
                    pos.y = groundY;
                addGameObject(groundObject, pos, Quaternion.identity);
                break;
            case SpwanConfig.ObjectType.S1_C1:
                if (!SetY)
                    pos.y = flyY;
                addGameObject(flyObject, pos, Quaternion.identity);
                // Places the ground enemy a random min-to-max distance further along x, always at
                // groundY whatever SetY says.
                pos.x += Random.Range(minDistance[curLevel - 1], maxDistance[curLevel - 1]);
                pos.y = groundY;
                addGameObject(groundObject, pos, Quaternion.identity);
                break;

            case SpwanConfig.ObjectType.S1_M3:
                if (!SetY)
                    pos.y = SpiderY;
                addGameObject(Spider, pos, Quaternion.identity);
                break;

            case SpwanConfig.ObjectType.S1_M4:
                if (!SetY)
                    pos.y = SquarrelY;
                addGameObject(Squarrel, pos, Quaternion.identity);
                break;

            case SpwanConfig.ObjectType.PORTAL:
                // The portal always uses portalY and sorting order 1.
                pos.y = portalY;
                addGameObject(portal, pos, Quaternion.identity).renderer.sortingOrder = 1;
                break;
        }
    }

    public override void onPlayerDead(PlayerLogic pLogic)
    {
        pLogic.ObjState = ObjectState.DEAD;
        // The player falls until they are 30 units below groundY.
        StartCoroutine(fallingPlayer(pLogic, fallingX, fallingY, fallingRotation, groundY - 30.0f));
    }

    public IEnumerator fallingPlayer(PlayerLogic pLogic, float speedX, float speedY, float speedRot, float des)
    {
        Vector3 pos = pLogic.transform.position;
        BoxCollider boxCol = pLogic.GetComponent<BoxCollider>();
        // Centers the dead effect on the collider, 30 units higher and one unit lower in z.
        pos.x += boxCol.bounds.size.x / 2.0f;
        pos.y += boxCol.bounds.size.y / 2.0f + 30.0f;
        pos.z -= 1.0f;
        GameObject deadEffInstance = addGameObject(deadEffect, pos, Quaternion.identity);

        GameObject flash = GameObject.Find("sky");
        // Three fades on the sky renderer are started 0.01 seconds apart, so they run over one
        // another.
        StartCoroutine(Util.fade(0, 0.8f, 0.1f, flash.renderer));
        yield return new WaitForSeconds(0.01f);
        StartCoroutine(Util.fade(0.8f, 0, 0.1f, flash.renderer));
        yield return new WaitForSeconds(0.01f);
        StartCoroutine(Util.fade(0, 1f, 0.1f, flash.renderer));

        StartCoroutine(Util.shakeCamera(0.1f, 5.0f));
        StartCoroutine(GUImanager.Instance.GameOver());

		pLogic.ObjState = ObjectState.DEAD;

        yield return new WaitForSeconds(0.5f);
        // The speeds are per second, so each frame moves by its own deltaTime.
        Vector2 finalTransform = new Vector2(speedX, speedY);

        // Translate works in local space by default, so the fall direction turns as the body
        // rotates; with the defaults the body drops 400 units a second and turns 20 degrees a
        // second until y passes des.
        while (pLogic.transform.position.y > des)
        {
            pLogic.transform.Translate(finalTransform * Time.deltaTime);
            pLogic.transform.eulerAngles += new Vector3(0, 0, speedRot * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    public override int getStage()
    {
        return 1;
    }

    protected override void onDistanceCovered(float length)
    {
        // While the saved flag is set, the dialog never shows again.
        if (Singleton<DataMgr>.Instance.uData.isDoubleJumpDialogDisplayed)
            return;

        // The dialog shows only on level 2, once the covered length reaches the threshold.
        if (length >= doubleJumpDialogLength && Singleton<Level>.Instance.currentLevel == 2)
        {
            pause();
            showDialog();
        }
    }

    void pause()
    {
        // Scrollers are found on the first pause and reused, and resume iterates this cached
        // array.
        if(scrollers == null)
            scrollers = GameObject.FindGameObjectsWithTag(ObjectTag.Scroller);

        foreach (GameObject scroller in scrollers)
        {
            scroller.GetComponent<Scroller>().IsRunning = false;
        }
        gameMgr.pause();
        pLogic.stopAnimation();
    }

    void resume()
    {
        gameMgr.resume();
        foreach (GameObject scroller in scrollers)
        {
            scroller.GetComponent<Scroller>().IsRunning = true;
        }
        pLogic.startAnimation();
    }

    void showDialog()
    {
        // The flag is set before the dialog shows, so later distance checks return at once.
        Singleton<DataMgr>.Instance.uData.isDoubleJumpDialogDisplayed = true;
        // The dialog is created at y 420 over the camera's x and slides to y 0 over 0.5 seconds.
        dialog = Instantiate(Resources.Load("Prefabs/DoubleJumpUnlockedDialog"), new Vector3(Camera.main.transform.position.x, 420, 0), Quaternion.identity) as GameObject;
        Transform done = dialog.transform.FindChild("done");
        done.GetComponent<ButtonState>().Clicks += new ButtonState.OnClicked(onDoneClicked);
        StartCoroutine(Util.Move(dialog.transform, Camera.main.transform.position.x, 0.0f, 0.5f));
    }

    void onDoneClicked(GameObject done)
    {
        // Unsubscribing stops further clicks from starting more removals.
        done.GetComponent<ButtonState>().Clicks -= onDoneClicked;
        StartCoroutine(removeDialogAndResume());
    }

    IEnumerator removeDialogAndResume()
    {
        StartCoroutine(Util.Move(dialog.transform, Camera.main.transform.position.x, 420, 0.5f));

        // Waits out the 0.5-second slide before resuming play and destroying the dialog.
        yield return new WaitForSeconds(0.5f);

        resume();
        Destroy(dialog);
    }

    /// <summary>
    /// Uses the same pause as the dialog, so the scrollers and the player animation stop as well.
    /// </summary>
    public override void pauseObjectsAnimations()
    {
        pause();
    }
}
