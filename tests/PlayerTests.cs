/*
 * Tests for player movement and the computer opponent in a match. Play.Match starts round 3
 * against the computer and runs past the 1.75 s countdown, and extra preferences override those
 * defaults. Tap sends one control message to Player One and advances a frame, and Private reads
 * non-public PlayerControls state by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Play;
using Xunit;

public class PlayerTests
{
	static void Tap(string method)
	{
		Engine.Find("Player One").SendMessage(method);
		Engine.Frame();
	}

	/// <summary>
	/// GetField returns null for an unknown name, so a misspelt field makes GetValue throw.
	/// </summary>
	static object Private(PlayerControls player, string field)
	{
		return typeof(PlayerControls).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
	}

	[Fact]
	public void PlayerMovesDashesJumpsAndStaysOnTheCourt()
	{
		Play.Match("Players", "2Players");
		float x = One.transform.position.x;
		Tap("MoveRightSingle");
		Engine.Run(0.1f);
		// Asserted as seven steps of 0.4, that is 2.8 to the right.
		Assert.Equal(x + 7 * 0.4f, One.transform.position.x, 3);
		Tap("StopRightSingle");
		x = One.transform.position.x;
		// A second right press just after stopping counts as a double tap: one frame dashes 1.2,
		// plays the dash sound and adds a dust child.
		Tap("MoveRightSingle");
		Assert.Equal(x + 1.2f, One.transform.position.x, 3);
		Assert.Contains("play Dash Sound", Engine.Output);
		Assert.NotNull(One.transform.FindChild("Kick Dust(Clone)"));
		Tap("StopRightSingle");
		Engine.Run(0.5f);

		One.transform.position = new Vector3(20, 0, 0);
		Engine.Frame();
		// The court clamps x at 7.7.
		Assert.Equal(7.7f, One.transform.position.x);
		Tap("Crouch");
		Assert.Equal("Crouch Right", One.chibi.clip);
		Tap("JumpUp");
		Assert.Equal("Jump Right", One.chibi.clip);
		Assert.True(One.transform.position.y > 0);
		Assert.Contains("play Jump Sound", Engine.Output);

		// While faked is set, a left press moves player two to a larger x.
		Two.dpad.Left = true;
		Two.faked = true;
		x = Two.transform.position.x;
		Engine.Frame();
		Assert.True(Two.transform.position.x > x);
	}

	[Fact]
	public void ComputerAttackerRollsMovesAndJumpsButFourNeverOpenWithAJump()
	{
		Play.Match("Round", 2);
		Engine.Run(6f);
		Assert.NotEqual(4f, Two.transform.position.x);
		Assert.Contains("play Jump Sound", Engine.Output);

		int pandaJumps = 0;
		for (int seed = 0; seed < 20; seed++) {
			foreach (string name in new[] { "Smooth Fox", "Lazy Panda" }) {
				Play.Match("Round", 2, "manualAI2", name);
				// The seed is set after the match starts, so the first computer roll comes from
				// it.
				Engine.random = new System.Random(seed);
				// Frames run until the first move has been rolled.
				while ((bool)Private(Two, "firstMove")) {
					Engine.Frame();
				}
				int roll = (int)Private(Two, "rollResult");
				// Over 40 matches, a roll of 2 (a jump) is allowed only for Lazy Panda, and the
				// count below requires at least one.
				Assert.True(roll < 2 || name == "Lazy Panda");
				pandaJumps += roll == 2 ? 1 : 0;
			}
		}
		Assert.True(pandaJumps > 0);
	}

	[Fact]
	public void ComputerDefenderFollowsIsFakedByChanceAndJumpsOnceAtTheShot()
	{
		Play.Match();
		// levelFake 0 means the defender is never faked and follows the attacker. At 100 it is
		// faked and moves the other way.
		Two.levelFake = 0;
		float x = Two.transform.position.x;
		Tap("MoveRightSingle");
		Assert.True(Two.moveRight && !Two.faked && Two.transform.position.x > x);
		Tap("StopRightSingle");
		Assert.False(Two.moveRight);

		Engine.Run(0.5f);
		Two.levelFake = 100;
		x = Two.transform.position.x;
		Tap("MoveLeftSingle");
		Assert.True(Two.moveLeft && Two.faked && Two.transform.position.x > x);
		Tap("StopLeftSingle");
		Engine.Run(0.5f);
		Assert.False(Two.faked);

		Tap("Crouch");
		bool live = false;
		// Over 90 frames after the crouch, the blocker must appear at some point, and exactly one
		// jump sound is played.
		for (int i = 0; i < 90; i++) {
			Engine.Frame();
			live |= Engine.Find("Two Blocker").activeSelf;
		}
		Assert.True(live);
		Assert.Single(Engine.Output, l => l == "play Jump Sound");
	}

	[Fact]
	public void BlockerAndShadowFollowTheirPlayer()
	{
		Play.Match();
		Engine.Find("Two Blocker").SetActive(true);
		Tap("MoveRightSingle");
		Engine.Run(0.2f);
		Vector3 two = Two.transform.position;
		// The blocker sits 0.3 right of and 2.1 above player two, and player one's shadow keeps
		// its x at y = -1.5.
		Assert.Equal((two.x + 0.3f, two.y + 2.1f), (Engine.Find("Two Blocker").transform.position.x, Engine.Find("Two Blocker").transform.position.y));
		Assert.Equal((One.transform.position.x, -1.5f), (Engine.Find("One Shadow").transform.position.x, Engine.Find("One Shadow").transform.position.y));
	}
}
