using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LoadingScreenShowsFourHintsInTurnThenLoadsNextLevel()
	{
		Play.Start("MenuLoad");
		Engine.Frame();
		Assert.Equal("First To 5 Points Win ", Play.Text("Hint"));
		string[] next = { "Double Tap Arrows To Dash ", "Balls Can Only Be Blocked Within Range ", "Hold Arrow + Jump to Jump Further ", "First To 5 Points Win " };
		foreach (string hint in next) {
			Engine.Load("MenuLoad Back");
			Engine.Frame();
			Assert.Equal(hint, Play.Text("Hint"));
		}
		Engine.Run(2.9f);
		Assert.Equal("MenuLoad Back", Play.Scene);
		Engine.Run(0.2f);
		Assert.Equal("MenuMain", Play.Scene);
	}
}
