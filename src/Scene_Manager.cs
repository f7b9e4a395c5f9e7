/*
 * Names the menu and gameplay scenes for scene loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Scene_Manager : MonoBehaviour {
    public static string SceneMenu = "Scene0-TopMenu";
    public static string SceneGame1 = "Scene1-GamePlay";
}
