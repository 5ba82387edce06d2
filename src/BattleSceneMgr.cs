/*
 * Builds the four boundary walls around the play area at startup. It instantiates the Wall prefab
 * from Resources and resizes each BoxCollider into a bar one unit thick that spans
 * Settings.WorldSize. All walls sit at GameConfig.TopZ.
 */
using UnityEngine;

public static class BattleSceneMgr
{
    public static void Init()
    {
        CreateWall();
    }

    static void CreateWall()
    {
        GameObject prefab = Resources.Load<GameObject>("Wall");
        // The left and bottom walls are centred one unit beyond -WorldSizeHalf instead of on it.
        GameObject wall = GameObject.Instantiate(prefab, new Vector3(-Settings.WorldSizeHalf - 1, 0, GameConfig.TopZ), Quaternion.identity);
        wall.name = "LeftWall";
        wall.GetComponent<BoxCollider>().size = new Vector3(1, Settings.WorldSize, 1);

        GameObject wall2 = GameObject.Instantiate(prefab, new Vector3(Settings.WorldSizeHalf - 12, 0, GameConfig.TopZ), Quaternion.identity);
        wall2.name = "RightWall";
        wall2.GetComponent<BoxCollider>().size = new Vector3(1, Settings.WorldSize, 1);

        GameObject wall3 = GameObject.Instantiate(prefab, new Vector3(0, Settings.WorldSizeHalf, GameConfig.TopZ), Quaternion.identity);
        wall3.name = "TopWall";
        wall3.GetComponent<BoxCollider>().size = new Vector3(Settings.WorldSize, 1, 1);

        GameObject wall4 = GameObject.Instantiate(prefab, new Vector3(0, -Settings.WorldSizeHalf - 1, GameConfig.TopZ), Quaternion.identity);
        wall4.name = "BottomWall";
        wall4.GetComponent<BoxCollider>().size = new Vector3(Settings.WorldSize, 1, 1);
    }
}
