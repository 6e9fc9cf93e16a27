/*
 * Drives the splash screen and the main menu through named buttons and clicks. The tests cover
 * moving the view between screens, the music toggle, the link buttons, the credits pages, the
 * hotseat map browser and the campaign buttons. Each test starts a scene through Play.Start, so it
 * runs in a new data folder with the same random seed.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>Waits out the menu's fade-in, presses a main-menu button and waits out the view's move.</summary>
	static void ShowScreen(string button)
	{
		// Waits one second for the fade-in, presses the button, then waits three seconds for the
		// view to move.
		Engine.Run(1);
		Engine.Press(button);
		Engine.Run(3);
	}

	[Fact]
	public void SplashFadesIntoTheMainMenu()
	{
		Play.Start("Splash_scene");
		// The splash is still showing after 5 seconds, and by 7 seconds the main menu has been
		// loaded.
		Engine.Run(5);
		Assert.Equal("Splash_scene", Engine.LoadedLevel);
		Engine.Run(2);
		Assert.Equal("MainMenu_scene", Engine.LoadedLevel);
		Assert.Contains("Play Single Player", Play.Gui());
	}

	[Fact]
	public void MainMenuButtonsMoveTheViewToggleMusicOpenPagesAndQuit()
	{
		Play.Start("MainMenu_scene");
		ShowScreen("Credits");
		// The credits screen sits 280 units to the left. The third argument compares the two
		// values to one decimal place.
		Assert.Equal(-280, GameObject.Find("View").transform.position.x, 1);
		Engine.Press("Main Menu");
		Engine.Run(3);
		Assert.Equal(0, GameObject.Find("View").transform.position.x, 1);

		AudioSource music = Play.Find<AudioSource>("MainMenu");
		Play.Click("MusicButton");
		Assert.False(music.isPlaying);
		Play.Click("MusicButton");
		Assert.True(music.isPlaying);

		// Each link button is expected to log an OpenURL line with its address.
		Engine.Press("Visit Website");
		Play.Click("KickstarterButton");
		Assert.True(Play.Logged("[OpenURL] http://www.druidsduel.example/"));
		Assert.True(Play.Logged("[OpenURL] http://campaign.example/game"));
		Engine.Press("Exit Game");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CreditsBoxFlipsThePagesAndTheLogoOpensItsPage()
	{
		Play.Start("MainMenu_scene");
		ShowScreen("Credits");
		Assert.Contains("Design & Programming", Play.Gui());
		// Clicking the box moves to the next page, and a second click wraps back to the first.
		Play.Click("CreditInputBox");
		Assert.Contains("special thanks to", Play.Gui());
		Play.Click("CreditsLogo");
		Assert.True(Play.Logged("[OpenURL] http://www.tordevan.example"));
		Play.Click("CreditInputBox");
		Assert.Contains("Design & Programming", Play.Gui());
	}

	[Fact]
	public void HotseatBrowserWrapsAndStartsTheChosenMapWithItsTurnLimit()
	{
		Play.Start("MainMenu_scene");
		ShowScreen("Play Multiplayer");
		Assert.Contains("Two Shores", Play.Gui());
		// With two maps, the arrows wrap around in both directions.
		Play.Click("NextArrow");
		Assert.Contains("Four Corners", Play.Gui());
		Play.Click("NextArrow");
		Assert.Contains("Two Shores", Play.Gui());
		Play.Click("PrevArrow");
		Assert.Contains("Four Corners", Play.Gui());

		// A GUI mouse press on "None" and a release on "60" are expected to set a 60-second turn
		// limit before MapOver starts the chosen map.
		Engine.GuiMouse(EventType.MouseDown, "None");
		Engine.Frame();
		Engine.GuiMouse(EventType.MouseUp, "60");
		Engine.Frame();
		Play.Click("MapOver");
		Engine.Run(2);

		Assert.Equal("Game_scene", Engine.LoadedLevel);
		Assert.Equal(60, MapManager.Instance.turnTimeLimit);
		Assert.Equal("four_corners", MapManager.Instance.mapName);
		Assert.Contains("Four Corners", Play.Gui());
	}

	[Fact]
	public void CampaignButtonsShowTheScoresAndLoadTheirMapAgainstTheComputer()
	{
		Play.Start("MainMenu_scene");
		// A stored score of 2 for map_2 shows as frame 2 on its trisk sprite, while map_1, which
		// has no score, shows frame 0.
		PlayerPrefs.SetInt("map_2", 2);
		ShowScreen("Play Single Player");
		Assert.Equal(2, Play.Find<OTSprite>("Trisks2").frameIndex);
		Assert.Equal(0, Play.Find<OTSprite>("Trisks1").frameIndex);

		Engine.Press("Perilous Borders");
		Engine.Run(2);

		Assert.Equal("Game_scene", Engine.LoadedLevel);
		Assert.Equal("map_2", MapManager.Instance.mapName);
		Assert.Contains("Perilous Borders", Play.Gui());
		// A campaign map makes player 1 a computer player.
		Assert.True(Play.Find<GameController>("GameController").playerManager.GetPlayer(1).isAi);
	}
}
