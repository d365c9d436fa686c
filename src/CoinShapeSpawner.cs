/*
 * Places coin shapes for the spawn logic. The constructor loads the prefabs for CS1 to CS15 and
 * maps each type's name to its pool name. spawn then takes an instance from PoolManager, resets it
 * through CoinShapeResetter and moves it to the requested x, with a height offset that depends on
 * the stage. The loaded prefabs only confirm that the type is known; the instance itself comes
 * from the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShapeSpawner
{
    Dictionary<SpwanConfig.ObjectType, GameObject> coinShapes;
    Dictionary<string, string> coinPrefabName;
    GameManager gameManager;

    public CoinShapeSpawner(GameManager gameManager)
    {
        coinShapes = new Dictionary<SpwanConfig.ObjectType, GameObject>();
        coinShapes.Add(SpwanConfig.ObjectType.CS1, Resources.Load("Prefabs/CShape01") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS2, Resources.Load("Prefabs/CShape02") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS3, Resources.Load("Prefabs/CShape03") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS4, Resources.Load("Prefabs/CShape04") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS5, Resources.Load("Prefabs/CShape05") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS6, Resources.Load("Prefabs/CShape06") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS7, Resources.Load("Prefabs/CShape07") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS8, Resources.Load("Prefabs/CShape08") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS9, Resources.Load("Prefabs/CShape09") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS10, Resources.Load("Prefabs/CShape10") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS11, Resources.Load("Prefabs/CShape11") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS12, Resources.Load("Prefabs/CShape12") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS13, Resources.Load("Prefabs/CShape13") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS14, Resources.Load("Prefabs/CShape14") as GameObject);
        coinShapes.Add(SpwanConfig.ObjectType.CS15, Resources.Load("Prefabs/CShape15") as GameObject);
        this.gameManager = gameManager;

        coinPrefabName = new Dictionary<string, string>();

        // This builds the same fifteen keys as the enum names. For example, i 7 gives CS7 mapped
        // to CShape07, so type.ToString() finds the pool name.
        for (int i = 1; i < 16; i++)
        {
            string type = string.Format("CS{0}", i);
            string name = string.Format("CShape{0:00}", i);
            coinPrefabName.Add(type, name);
        }
    }

    public GameObject spawn(SpwanConfig.ObjectType type, Vector2 pos)
    {
        GameObject obj = null;
        string prefabName = null;

        coinShapes.TryGetValue(type, out obj);
        coinPrefabName.TryGetValue(type.ToString(), out prefabName);


        // Types outside CS1 to CS15, or whose prefab did not load, return null.
        if (obj == null || prefabName == null)
            return null;

        obj = PoolManager.Spawn(prefabName);

        float height = 0.0f;
        // The height is added to the instance's own y, and stages not listed add 0.
        switch (gameManager.curStage)
        {
            case 1: height = 0.0f; break;
            case 2: height = 169.297f; break;
            case 3: height = 17.199997f; break;
            case 4: height = 32.199997f; break;
        }
        if (obj != null)
        {
            CoinShapeResetter reseter = obj.GetComponent<CoinShapeResetter>();
            if (reseter != null)
            {
                reseter.resetAnimation();
                reseter.resetCoinLogic();
                // The reset returns the shape to its stored position before y is read, so the
                // offset starts from the original height and does not pile up over reuses.
                reseter.resetPosition();
            }

            // Only x comes from pos; pos.y is ignored, and the Vector2 conversion sets z to 0.
            obj.transform.position = new Vector2(pos.x, obj.transform.position.y + height);
        }

        return obj;
    }
}
