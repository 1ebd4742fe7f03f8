using UnityEngine;
using Xunit;
using ZENVOVIK;

namespace Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TheSceneStartsAndRunsWithoutScriptErrors()
		{
			Seconds(3f);
			Assert.Empty(Errors());
			Assert.Equal("MainPedestrian", MainManager.MAIN_MANAGER.mainCharacter.name);
			Assert.Equal(Scene.PlayerSpawn.position, Scene.Player.transform.position);
			Assert.True(Scene.Mission.missionEnabled);
		}
	}
}
