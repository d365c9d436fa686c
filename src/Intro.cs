/*
 * Runs the intro slideshow. switchScene lays a semi-transparent black backdrop, loads four
 * pictures, registers itself with the Main component and mutes the music. After that, every
 * physics step asks Main to prepare the next stage. beginFrame closes the top and bottom borders,
 * shows a blinking skip button and enables input. When the top border reports index 0, the first
 * picture appears. Update then shows each further picture every 2 s, and a tap or Space shows the
 * next one early. Once all four are shown, a further tap or Space fades in white, and when that
 * fade completes the stage loads. Clicking the skip button loads the stage at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intro: AbstractSceneSwitcher {
    /// <summary>
    /// This name is given to the skip button and matched against the raycast hit in updateInput.
    /// </summary>
    private const string SKIP = "skip";

    private static readonly float TIME_TO_SHOW_NEXT_PIC = 2f;

    private bool isInputEnabled;
    private Texture2D[] pics;
    private int currentDisplayedPic;
    private int[, ] pos;
    private float[, ] pivots;
    private GameObject topBorder, botBorder;
    private GameObject white;
    private float passedTimeForNextPic;
    
    private static Dictionary<string, int> ch;

    /// <summary>
    /// Row i holds the screen position and the sprite pivot for picture i. fadeInTexture later
    /// subtracts (400, 240) from each position, so picture 0 at (0, 36) lands at (-400, -204).
    /// </summary>
    public Intro() {
        pos = new int[, ] {
            {
                0, 36
            },
            {
                279, 236
            },
            {
                536, 236
            },
            {
                279, 36
            }
        };
        pivots = new float[, ] {
            {
                0.45f, 0.0719f
            },
            {
                0.0863f, 0.2635f
            },
            {
                0.2024f, 0.5500f
            },
            {
                0.2072f, 0.4406f
            }
        };
    }

    override
    public void switchScene() {
        // The black backdrop fades from 0 to 0.8 opacity and stays centered, since both its
        // position and translation are zero.
        GameObject black = fadeInTexture("Sprites/Scene/black", new Vector2(), new Vector2(0.5f, 0.5f), 0.8f, new Vector2(0, 0));
        black.GetComponent<SpriteRenderer>().sortingOrder = 1;
        pics = new Texture2D[4];
        int index = 0;
        // The foreach only counts through the four slots; the index goes from 0 to 3 and loads
        // intro_1 through intro_4.
        foreach (Texture2D t2d in pics) {
            pics[index] = (Texture2D)Resources.Load("Sprites/Scene/Intro/intro_" + (index + 1));
            index++;
        }
        switchable = gameObject.GetComponent<Main>();
        switchable.setScreenSwitcher(this);
        GameObject musicObject = GameObject.Find("Music");
        musicObject.GetComponent<MusicEffect>().volume = 0;  
    }

    void FixedUpdate() {
        if (switchable != null) {
            // Once switchable is set, prepareForNextStage is called on every physics step.
            switchable.prepareForNextStage();
        }
    }

    public override void beginFrame() {
        closeBorders();
        showTipButton();
        enableInput();
    }

    private void closeBorders() {
        ArrayList posList = new ArrayList();
        // The top border starts at y 405 and is given two targets, 163 then 362, each taking 0.3
        // s, plus a single delay entry. The bottom border mirrors this below zero.
        posList.Add(new Vector2(camera.transform.position.x, 163));
        posList.Add(new Vector2(camera.transform.position.x, 362));
        ArrayList timeList = new ArrayList();
        timeList.Add(0.3f);
        timeList.Add(0.3f);
        ArrayList delayList = new ArrayList();
        delayList.Add(0.3f);
        topBorder =
          Instantiate(Resources.Load("Prefabs/Scene/SceneBorder"),
         new Vector2(camera.transform.position.x, 405), // Top
        Quaternion.identity) as GameObject;
        topBorder.renderer.sortingLayerName = "TopEffects";
        BorderMoving borderMove = topBorder.AddComponent<BorderMoving>();
        borderMove.setMoving(posList, timeList, delayList);
        // Only the top border's End event is handled, so the bottom border never triggers a
        // picture.
        borderMove.End += onBorderClosed;
        
        // Bottom 
        ArrayList posList2 = new ArrayList();
        posList2.Add(new Vector2(camera.transform.position.x, -163));
        posList2.Add(new Vector2(camera.transform.position.x, -362));
        ArrayList timeList2 = new ArrayList();
        timeList2.Add(0.3f);
        timeList2.Add(0.3f);
        ArrayList delayList2 = new ArrayList();
        delayList2.Add(0.3f);
        botBorder =
            Instantiate(Resources.Load("Prefabs/Scene/SceneBorder"),
         new Vector2(camera.transform.position.x, -405), // Bottom
        Quaternion.identity) as GameObject;
        botBorder.renderer.sortingLayerName = "TopEffects";
        // A y scale of -1 flips the shared border prefab so it faces upward at the bottom.
        botBorder.transform.localScale = new Vector2(1, -1);
        BorderMoving borderMove2 = botBorder.AddComponent<BorderMoving>();
        borderMove2.setMoving(posList2, timeList2, delayList2);
       
        SoundEffect.Instance.CameraSound();
    }

    private void onBorderClosed(int index) {
        // The first picture is shown only when the event reports index 0; other indices are
        // ignored.
        if (index == 0) {
            nextPic();
        }
    }

    private void showTipButton() {
        var toClickButton = createSpriteGameObject(
        (Texture2D)Resources.Load("Sprites/Scene/skip"),
        new Vector2(304, -240),
        new Vector2(0, 0));
        toClickButton.AddComponent<CycleFading>();
        BoxCollider skip = toClickButton.AddComponent<BoxCollider>();
        // With a (0, 0) pivot, this 96×45 collider starts at the sprite's bottom-left corner. It
        // is a 3D BoxCollider because updateInput hits it with Physics.Raycast.
        skip.center = new Vector3(48.0f, 22.5f, 0.0f);
        skip.size = new Vector3(96.0f, 45.0f, 2.0f);
        toClickButton.renderer.sortingLayerName = "TopEffects";
        toClickButton.renderer.sortingOrder = 3;
        toClickButton.name = SKIP;
    }

    private bool nextPic() {
        // Returns false once all four pictures have been shown. Callers take false as the signal
        // to start the white fade instead.
        if (currentDisplayedPic < pics.Length) {
            GameObject go = fadeInTexture(pics[currentDisplayedPic],
            new Vector2(pos[currentDisplayedPic, 0], pos[currentDisplayedPic, 1]),
            new Vector2(pivots[currentDisplayedPic, 0], pivots[currentDisplayedPic, 1]),
            1,
            new Vector2(400, 240));
            go.renderer.sortingOrder = 2;
            currentDisplayedPic++;
            return true;
        }
        return false;
    }

    private void whiten() {
        // Input is turned off first, so further taps during the fade cannot start a second white
        // overlay.
        isInputEnabled = false;
        white = Instantiate(Resources.Load("Prefabs/Scene/SceneWhite"),
         new Vector2(0, 0),
        Quaternion.identity) as GameObject;
        white.renderer.sortingLayerName = "TopEffects";
        white.renderer.sortingOrder = 4;
         Fade whiteFade = white.AddComponent<Fade>();
        whiteFade.setDuration(0.5f);
        whiteFade.setDstOpacity(1f);
        whiteFade.setSrcOpacity(0f);
        // The white overlay's x is shifted by the camera's x so it covers the current view. It
        // fades from 0 to 1 over 0.5 s.
        white.transform.position = new Vector3(white.transform.position.x+camera.transform.position.x, white.transform.position.y, 0);
    }

    void Update() {
        // pics stays null until switchScene runs, and until then nothing updates.
        if (pics == null)
            return;
        passedTimeForNextPic += Time.deltaTime;
        if (currentDisplayedPic < pics.Length && passedTimeForNextPic >= TIME_TO_SHOW_NEXT_PIC) {
            // Only the automatic advance resets the timer, so a picture shown early by a tap does
            // not delay the next automatic one.
            passedTimeForNextPic = 0;
            nextPic();
        }
        if (isInputEnabled) {
            updateInput();
        }

        if (white == null)
            return;
        // After Destroy, Unity's overloaded == makes white compare equal to null on later frames.
        // This makes the stage switch run only once.
        if (white.GetComponent<Fade>().isCompleted()) {
            Destroy(white);
            goToNextStage();
        }
    }

    private void updateInput() {
        // Each touch that begins in this frame advances one picture, so two new touches can
        // advance two.
        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {
                if (!nextPic()) {
                    whiten();
                }
            }
        }
        
        if (Input.GetKeyDown(KeyCode.Space)) {
            if (!nextPic()) 
                whiten();
        }

        // A mouse release only checks for the skip button. It does not advance pictures, and
        // skipping bypasses the white fade.
        if (Input.GetMouseButtonUp(0)) {
            Transform targetTransform = null;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
                targetTransform = hit.transform;
            }
            if (targetTransform != null) {	
				switch(targetTransform.name) {
                    case SKIP:
                        SoundEffect.Instance.ButtonSound();
                        goToNextStage();
                        break;
			    }
            }
        }
    }

    private void goToNextStage() {
        Load.Instance.Stage(1);
        // Reset Achievements
        Achievements.resetCoinPerStage();
    }

    private void enableInput() {
        isInputEnabled = true;
    }

    private GameObject fadeInTexture(string texturePath, Vector2 pos, Vector2 pivot, float topOpacity, Vector2 translation) {
        Texture2D texture = (Texture2D)Resources.Load(texturePath);
        return fadeInTexture(texture, pos, pivot, topOpacity, translation);
    }

    private GameObject fadeInTexture(Texture2D texture, Vector2 pos, Vector2 pivot, float topOpacity, Vector2 translation) {
        GameObject go = new GameObject();
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        // A pixels-per-unit value of 1 makes one texture pixel one world unit, which is why the
        // positions here are in pixel-sized numbers.
        sr.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot, 1);
        Fade fade = go.AddComponent<Fade>();
        fade.setDstOpacity(topOpacity);
        fade.setSrcOpacity(0);
        // The translation is subtracted from pos, and the opacity fades from 0 up to topOpacity.
        go.transform.position = new Vector3(pos.x - translation.x, pos.y - translation.y, 0);
        return go;
    }

    private GameObject createSpriteGameObject(Texture2D texture, Vector2 pos, Vector2 pivot) {
        GameObject go = new GameObject();
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot, 1);
        // Unlike fadeInTexture, this uses pos as is with no translation and no fade, so the skip
        // button sits directly at (304, -240).
        go.transform.position = new Vector3(pos.x, pos.y, 0);
        return go;
    }
}
