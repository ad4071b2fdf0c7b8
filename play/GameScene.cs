// Scene 1, the game: built in code as the scene file would hold it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        static void GameScene()
        {
            GameObject cam = Go("Main Camera", null, typeof(Camera));
            cam.tag = "MainCamera";
            cam.GetComponent<Camera>().orthographicSize = 10;
            cam.transform.position = new Vector3(0, 0, -10);
            Go("GameController", null, typeof(GameController));
        }
    }
}
