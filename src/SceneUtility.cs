using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manage what scene to show and move between scenes
/// </summary>
public class SceneUtility {

    public const string homeScene = "Lobby";
    public static string currentScene;
    /// <summary>
    /// Scene track, last scene at the top
    /// </summary>
    public static Stack<string> stackScene = new Stack<string>();

    /// <summary>
    /// Add scene to stack while move into a page
    /// </summary>
    /// <param name="scene"></param>
    public static void AddLastScene(string scene)
    {
        stackScene.Push(scene);
    }

    /// <summary>
    /// Remove recent scene from stack
    /// </summary>
    /// <returns>Recent scene</returns>
    public static string RemoveLastScene()
    {
        var lastScene = string.Empty;
        if (stackScene.Count > 0)
        {
            lastScene = stackScene.Pop();
        }
        return lastScene;
    }

    /// <summary>
    /// Seek for recent scene without removed it from stack
    /// </summary>
    /// <returns></returns>
    public static string ReadLastScene()
    {
        var lastScene = string.Empty;
        if (stackScene.Count > 0)
        {
            lastScene = stackScene.Peek();
        }
        return lastScene;
    }

    /// <summary>
    /// Remove all the track
    /// </summary>
    public static void ClearAllScene()
    {
        stackScene.Clear();
    }

    /// <summary>
    /// Main method to change scene
    /// </summary>
    /// <param name="nextScene">Scene to show</param>
    public static void ChangeScene(string nextScene)
    {
        // If the target is the scene on top of the stack, this is a return, so it is popped
        // instead of pushing the current scene. This keeps back navigation from growing the stack.
        currentScene = Application.loadedLevelName;
        //check if previous scene and next scene is an identical
        //if it is, clear previous scene from track
        //else, add previous scene to track
        if (ReadLastScene() == nextScene) RemoveLastScene();
        else AddLastScene(currentScene);
       
        // Runs before the new scene loads, while the stack is already updated.
        Resources.UnloadUnusedAssets();
        currentScene = nextScene;

        Application.LoadLevel(nextScene);
    }

    /// <summary>
    /// Main method to move back to previous scene
    /// </summary>
    public static void BackToPreviousScene()
    {
        // ChangeScene pops the top entry here because the target equals it.
        if (!string.IsNullOrEmpty(ReadLastScene()))
        {
            ChangeScene(ReadLastScene());
        }
        else
        {
            // With an empty stack, the current scene is pushed before going to the lobby.
            ChangeScene(homeScene);
        }
    }

    public static void ShowSceneTrack()
    {
        var output = string.Empty;
    }
}
