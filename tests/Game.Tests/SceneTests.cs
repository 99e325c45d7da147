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

	[Fact]
	public void GlobalObjectsSurviveSceneLoads()
	{
		GlobalSystem global = Object.FindObjectOfType<GlobalSystem>();
		SceneUtility.ChangeScene("Login");
		EngineHost.RunFrame();
		Assert.True(global != null);
		Assert.Same(global, GlobalSystem.instance);
		Assert.True(Object.FindObjectOfType<LanguageManager>() != null);
		Assert.True(Object.FindObjectOfType<LandingPageSystem>() == null);
	}
}
