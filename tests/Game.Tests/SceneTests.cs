/*
 * Switches scenes through SceneUtility, running one engine frame after each call so the load
 * happens. It checks that going back returns to the previous scene, and that going back after the
 * track is cleared lands on homeScene.
 */
using UnityEngine;
using Xunit;

// SceneUtility's back-stack through the engine's scene loading.
public class SceneTests : GameTest
{
	[Fact]
	public void BackGoesToThePreviousSceneAndFromAnEmptyTrackToTheLobby()
	{
		SceneUtility.ChangeScene("Login");
		EngineHost.RunFrame();
		SceneUtility.ChangeScene("Create Character");
		EngineHost.RunFrame();
		Assert.Equal("Create Character", Application.loadedLevelName);

		SceneUtility.BackToPreviousScene();
		EngineHost.RunFrame();
		Assert.Equal("Login", Application.loadedLevelName);

		SceneUtility.ClearAllScene();
		SceneUtility.BackToPreviousScene();
		EngineHost.RunFrame();
		Assert.Equal(SceneUtility.homeScene, Application.loadedLevelName);
	}
}
