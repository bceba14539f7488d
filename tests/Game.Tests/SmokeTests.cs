using Xunit;

public class SmokeTests
{
	[Fact]
	public void BootsIntoTheLobby()
	{
		GameRun.ToLobby();
		Assert.Contains("uiLabelGold: 1,000", GameRun.Screen());
	}
}
