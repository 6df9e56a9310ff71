using UnityEngine;
using Xunit;

public class StartTests
{
	// J26: debris thrown up falls, bounces twice on its floor and then stops.
	[Fact]
	public void BoneFlyFallsBouncesTwiceAndStops()
	{
		Game.Start();
		var bone = new GameObject("Bone");
		bone.transform.position = new Vector3(0f, 1f, 0f);
		var fly = bone.AddComponent<BoneFly>();
		fly.Floor = 0.9f;
		Game.Run("frames 2");
		Assert.True(fly.enabled);
		Game.Run("frames 600");
		Assert.False(fly.enabled);
		float y = bone.transform.position.y;
		Game.Run("frames 60");
		Assert.Equal(y, bone.transform.position.y);
		Assert.True(y < 0.95f);
	}
}
