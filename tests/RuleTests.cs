/*
 * Checks the thresholds, caps, disabled states and timer rules the level's jobs depend on, each
 * through the path its own case needs: chopper and ally health, buttons, specials, nest counts,
 * artillery levels and targeting. The last cases call Platform, GUIUtilities, ObliqueNear and
 * ScaleRect directly without running frames. Because Screen, GUI.color and Platform's cached
 * fields are static and shared by all tests, the cases that change them set them back before
 * ending.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules and branches the jobs rest on, where a job's test does not take that path.
/// </summary>
public class RuleTests
{
	[Fact]
	public void ChopperLossEndsTheGameOnlyBelowATenth()
	{
		Calm();
		// 1.2 minus 1 leaves 0.2, still at least a tenth, so play goes on; 1.05 minus 1 leaves
		// 0.05, below it, which ends the game.
		game.chopperHealth = 1.2f;
		game.SubmitDamageToChopper( 1 );
		Assert.False( game.gameOver );
		game.chopperHealth = 1.05f;
		game.SubmitDamageToChopper( 1 );
		Assert.True( game.gameOver );
	}
	
	[Fact]
	public void AllyDiesBelowOneAndHealsOnlyUpToItsMaximum()
	{
		Calm();
		// 40 gold buys two riflemen at 20 each.
		gui.playerGold = 40;
		Click( 32, 600 );
		Click( 32, 600 );
		var allies = All<AllyScript>();
		var dying = allies[0];
		// Health minus 1 leaves 1, healing 0.5 gives 1.5, and 1 more damage leaves 0.5; below one,
		// a heal of 100 changes nothing, and the ally is gone after about 5 seconds (alive at 4.9,
		// gone at 5.1).
		dying.ApplyDamage( dying.health - 1 );
		dying.ApplyDamage( -0.5f );
		Assert.Equal( 1.5f, dying.health );
		dying.ApplyDamage( 1 );
		dying.ApplyDamage( -100 );
		Assert.Equal( 0.5f, dying.health );
		// A living ally's heal stops at its maximum.
		allies[1].health = 10;
		allies[1].ApplyDamage( -100 );
		Assert.Equal( allies[1].maxHealth, allies[1].health );
		Run( 4.9f );
		Assert.True( dying );
		Run( 0.2f );
		Assert.False( dying );
	}
	
	[Fact]
	public void ButtonsAreLabelsWhenUnaffordableOrMaxedAndBuyNothingBeforeTheStart()
	{
		// Before the tutorial is dismissed, clicks on buy buttons spend nothing.
		Load();
		Run( Frame );
		gui.playerGold = 1000;
		Click( 32, 600 );
		Click( 360, 600 );
		Assert.Empty( All<AllyScript>() );
		Assert.Equal( 1000, gui.playerGold );
		Assert.Equal( 0, gui.goldUpgradeLevel );
		
		Calm();
		gui.playerGold = 1000;
		// Five clicks reach only the top level 4, and the four levels cost about 300 together.
		for( int i = 0; i < 5; i++ )
			Click( 360, 600 );
		Assert.Equal( 4, gui.goldUpgradeLevel );
		Assert.InRange( gui.playerGold, 700, 701.1 );
		// With no gold, the y 560 row draws only labels, the maxed gold upgrade shows MAX on
		// goldOff, and the 20-gold unit shows unit0Off.
		gui.playerGold = 0;
		Run( Frame );
		var max = GUI.drawn.Single( d => d.text == "MAX" );
		Assert.Equal( ( "label", "goldOff" ), ( max.kind, max.image ) );
		Assert.All( GUI.drawn.Where( d => d.rect.y == 560 ), d => Assert.Equal( "label", d.kind ) );
		Assert.Equal( "unit0Off", GUI.drawn.Single( d => d.text == "20" ).image );
	}
	
	[Fact]
	public void SpecialTimersRunOnlyInBattleAndStopWhileReady()
	{
		// Without tutorialAlready the tutorial stays open, and the grenade timer stays 0 through a
		// second.
		Load();
		Run( 1 );
		Assert.Equal( 0, gui.PlayerSpecial1Time );
		
		Calm();
		Run( 1 );
		Assert.Equal( "Grenade \n (19 sec)", GUI.drawn.Single( d => d.kind == "label" && d.text.StartsWith( "Grenade" ) ).text );
		// At 25, a ready timer stops counting and Grenade is drawn as a button.
		gui.PlayerSpecial1Time = 25;
		Run( 1 );
		Assert.Equal( 25, gui.PlayerSpecial1Time );
		Assert.Equal( "button", GUI.drawn.Single( d => d.text == "Grenade" ).kind );
	}
	
	/// <summary>
	/// The cases give one nest for every two levels, never more than three.
	/// </summary>
	[Theory]
	[InlineData( 1, 0 )]
	[InlineData( 2, 1 )]
	[InlineData( 4, 2 )]
	[InlineData( 6, 3 )]
	[InlineData( 9, 3 )]
	public void NestCountFollowsTheEmplacementLevelUpToThree( int level, int nests )
	{
		Calm( ( "PlayerUpgrade_MGEmplacement", level ) );
		Run( Frame );
		Assert.Equal( nests, All<AllyMGNestScript>().Length );
	}
	
	[Fact]
	public void ArtilleryIsActiveFromLevelTwoAndReloadsFasterWithEachLevel()
	{
		// Level 1 stays inactive and fires nothing in 20 seconds.
		Calm( ( "PlayerUpgrade_Artillery", 1 ) );
		Enemy( 15, 1000 ).moveSpeed = 0;
		Run( 20 );
		Assert.False( Find<ArtilleryControlScript>().isActive );
		Assert.Null( GameObject.Find( "Explosion" ) );
		
		Calm( ( "PlayerUpgrade_Artillery", 4 ) );
		Assert.True( Find<ArtilleryControlScript>().isActive );
		Assert.Equal( 13, Find<ArtilleryControlScript>().fireSpeed );
	}
	
	[Fact]
	public void EnemyInReachOfBothAttacksTheChopperFirst()
	{
		Calm();
		// At x -10 the enemy is in reach of both the chopper and the player; in 2 seconds one hit
		// of 10 takes the chopper from 60 to 50 and leaves the player untouched.
		var e = Enemy( -10, 1000, 10 );
		e.moveSpeed = 0;
		player.range = 0;
		var health = player.health;
		Run( 2 );
		Assert.Equal( 50, game.chopperHealth );
		Assert.Equal( health, player.health );
	}
	
	[Theory]
	[InlineData( 480, 320, 0, 1, 1 )]
	[InlineData( 640, 960, 1, 2, 2 )]
	[InlineData( 1024, 768, 2, 1.1333f, 1.4f )]
	[InlineData( 800, 600, 3, 1, 1 )]
	public void PlatformAndScaleFollowTheScreenSize( int width, int height, int platform, float x, float y )
	{
		// Clearing the cached platform and scale makes GetPlatform and Scale work them out again
		// from the screen size.
		Platform._platform = -1;
		Platform._platformScale = new Vector2( 0, 0 );
		Screen.width = width;
		Screen.height = height;
		Assert.Equal( platform, Platform.GetPlatform() );
		var scale = Platform.Scale();
		Assert.Equal( ( x, y ), ( scale.x, scale.y ) );
		Screen.width = 960;
		Screen.height = 640;
	}
	
	[Fact]
	public void ShadowLabelDrawsTheShadowFirstThenTheTextInTheOldColour()
	{
		GUI.drawn.Clear();
		// With red at half alpha, the shadow is drawn 2 px right and down with red 0 and the same
		// alpha, then the text is drawn in the original colour, which stays set afterwards.
		GUI.color = new Color( 1, 0, 0, 0.5f );
		GUIUtilities.DrawShadowLabel( new Rect( 10, 20, 100, 30 ), "Hi" );
		Assert.Equal( new[] { "Hi", "Hi" }, GUI.drawn.Select( d => d.text ) );
		Assert.Equal( ( 12f, 22f, 0f, 0.5f ), ( GUI.drawn[0].rect.x, GUI.drawn[0].rect.y, GUI.drawn[0].color.r, GUI.drawn[0].color.a ) );
		Assert.Equal( ( 10f, 20f, 1f, 0.5f ), ( GUI.drawn[1].rect.x, GUI.drawn[1].rect.y, GUI.drawn[1].color.r, GUI.drawn[1].color.a ) );
		Assert.Equal( 1, GUI.color.r );
		GUI.color = Color.white;
	}
	
	[Fact]
	public void ObliqueMatrixPutsTheClipPlaneOnTheNearPlane()
	{
		var oblique = new GameObject( "Camera" ).AddComponent<ObliqueNear>().CalculateObliqueMatrix(
			Matrix4x4.Perspective( 60, 1.5f, 0.3f, 1000 ), new Vector4( 0, -1, 0, -2 ) );
		Assert.Equal( -1, oblique.MultiplyPoint( new Vector3( 1, -2, -5 ) ).z, 4 );
		Assert.Equal( -1, oblique.MultiplyPoint( new Vector3( -30, -2, -200 ) ).z, 4 );
		Assert.NotEqual( -1, oblique.MultiplyPoint( new Vector3( 0, 0, -5 ) ).z, 2 );
	}
	
	[Fact]
	public void ScaleRectPlacesTheBoxByItsAnchor()
	{
		Load();
		// On the 960×640 screen, the box is 0.1 × 960 = 96 by 0.1 × 640 = 64, centred on 480,320,
		// so its corner is 480 - 48 = 432 and 320 - 32 = 288.
		var box = new ScaleRect( 0.5f, 0.5f, 0.1f, 0.1f ) { anchor = new Vector2( 0.5f, 0.5f ) }.PixelRect();
		Assert.Equal( ( 432f, 288f, 96f, 64f ), ( box.x, box.y, box.width, box.height ) );
	}
}
