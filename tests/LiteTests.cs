/*
 * Drives the lite build from its title through a run, checking that it marks itself as lite, ends
 * the climb at a tree top at 600, and sends every main-menu button it uses to the buy screen
 * instead of the title.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LiteTests : GameTest
{
	[Fact]
	public void LiteTitleShowsItsBadgeAndOnlyTwoUnlockables()
	{
		StartTitle(true);
		Assert.Equal(1, PlayerPrefs.GetInt("lite_version"));
		Assert.Contains("LiteBadge (0.85, 0.93)", Shown);
		Do("click 0.5 0.32", "wait 0.5");
		Assert.Contains("Unlockable Trampoline", Shown);
		Assert.Contains("Unlockable Blue Fire Nut", Shown);
		Assert.DoesNotContain("Red Fire Nut", Shown);
		Assert.DoesNotContain("Spring", Shown);
	}

	[Fact]
	public void TreeTopEndsTheRunAndLeadsToTheStore()
	{
		Play(true);
		Assert.Equal(600, Find("LiteTreeTop(Clone)").transform.position.y);
		Lift(590);
		Do("wait 0.5");
		// Lifting to 590 and waiting must not build any trunk section at or above the tree top's
		// height.
		Assert.DoesNotContain(Tagged("Trunk"), t => t.transform.position.y >= 600);
		Lift(598);
		Assert.InRange(PlayerPrefs.GetFloat("high_score"), 590, 600);
		Assert.Equal(1, Count("FadeUpToWhite(Clone)"));
		Do("wait 1");
		Assert.Equal("lite_end_screen", Application.loadedLevelName);

		Do("click 0.5 0.3");
		Assert.Equal("buy_screen", Application.loadedLevelName);
		var printed = new StringWriter();
		TextWriter console = System.Console.Out;
		// Application.OpenURL only writes the address to Console.Out, so the console is swapped
		// for a StringWriter to read it back, and restored in finally even if the click throws.
		System.Console.SetOut(printed);
		try { Do("click 0.5 0.4"); }
		finally { System.Console.SetOut(console); }
		Assert.Contains("https://store.example/full-version", printed.ToString());
		Assert.Equal("buy_screen", Application.loadedLevelName);
		Do("click 0.5 0.25");
		Assert.Equal("title_menu", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuFromThePauseMenuOrTheEndScreenGoesToTheBuyScreen()
	{
		Play(true);
		Do("key Escape", "wait 0.5", "click 0.5 0.5");
		Assert.Equal("buy_screen", Application.loadedLevelName);

		Application.LoadLevel("main_level");
		Do("wait 0.5");
		Lift(-20);
		Do("click 0.5 0.11");
		Assert.Equal("buy_screen", Application.loadedLevelName);
	}
}
