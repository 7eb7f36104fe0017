/*
 * Checks the level's rules through its public logic calls, the messages it posts to the shared
 * message board, and the three session kinds that store achievements and user variables. Most
 * tests start a level first, then drive the logic and compare the session state and board text
 * against exact expected values. Session state is global through Session.current, so each test
 * builds its own from a fresh start.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Logic = OperationResetGameLogic;

/// <summary>The rules the level rests on: game logic, sessions and the message board.</summary>
public class RulesTests : Game
{
	/// <summary>
	/// Reads the global board list live, so asserts see every message the level posted since it
	/// started.
	/// </summary>
	static List<string> Board { get { return OperationResetGlobalVars._MessageBoard; } }

	[Fact]
	public void CarriedCrystalsArePaddedIndicesDroppedOnce()
	{
		PlayLevel();
		Logic.SetCrystalCollected(11);
		Logic.SetCrystalCollected(3);
		Logic.SetCrystalCollected(3);
		// Each index is stored with a space on either side, so 11, 3, 3 gives " 11 3 ". The
		// repeated 3 is not added and posts no second pickup message.
		Assert.Equal(" 11 3 ", Session.current.GetUserVariable("CrystalsCollected"));
		Assert.True(Logic.CheckCrystalCollected(3) && !Logic.CheckCrystalCollected(1));
		Assert.Equal(2, Logic.GetCrystalCollectedCount());
		Assert.Equal(2, Board.Count(m => m == "Picked Up Unobtainium Samples"));
		Logic.DropCrystals();
		Assert.True(Logic.CheckCrystalDropped(3) && !Logic.CheckCrystalCollected(3));
		Assert.Equal(0, Logic.GetCrystalCollectedCount());
		Assert.Equal(1, Logic.GetCrystalDroppedCount());
		// Picking up the already-dropped 3 again posts no message, so after the first two pickups
		// the board holds only the two delivery lines. Those lines report 2 for the first drop and
		// 0 for the second.
		Logic.SetCrystalCollected(3);
		Logic.DropCrystals();
		Assert.Equal(new[] { "Crystal Delivered! Number of Crystals Delivered: 2", "Crystal Delivered! Number of Crystals Delivered: 0" },
			Board.Skip(2));
	}

	[Fact]
	public void CarriedChargeUnlocksTheZoneOfItsPadInSectorOrder()
	{
		PlayLevel();
		Logic.SetChargeCubeCollected(2);
		Assert.True(Logic.IsCharged && Logic.CheckChargeCollected(2) && !Logic.CheckChargeCollected(1));
		// Unlocking zone 3 while carrying cube 2 passes ZONE-3 and CHARGE-2, not CHARGE-3. It then
		// leaves nothing carried, even though CheckChargeCollected(3) is true.
		Logic.UnlockZone(3);
		Assert.True(Passed("RVW-ORST-2-ZONE-3") && Passed("RVW-ORST-1-CHARGE-2") && !Passed("RVW-ORST-1-CHARGE-3"));
		Assert.True(!Logic.IsCharged && Logic.CheckChargeCollected(3));
		Assert.Equal(3, OperationResetGlobalVars._RecentlyUnlockedZone);
		// Zone 0 unlocks nothing, so the recently unlocked zone stays 3.
		Logic.UnlockZone(0);
		Assert.Equal(3, OperationResetGlobalVars._RecentlyUnlockedZone);
		// "none" is how the carried-cube variable says no cube is held, and it reads as charge 0.
		Session.current.SetUserVariable("CubeCollected", "none");
		Assert.Equal(0, Logic.GetCarriedCharge());
		foreach (int n in new[] { 1, 2, 4, 5 })
			Logic.UnlockZone(n);
		Assert.Equal(5, Logic.GetZoneUnlockedCount());
		// Substring(28) cuts the text "Good Job! You have Unlocked ", leaving the zone name. In
		// unlock order 3, 1, 2, 4, 5, these map to CRYSTAL MOUNTAIN, SECTOR ONE, SECTOR THREE,
		// SECTOR TWO and H99 BASE CAMP.
		Assert.Equal(new[] { "CRYSTAL MOUNTAIN", "SECTOR ONE", "SECTOR THREE", "SECTOR TWO", "H99 BASE CAMP" },
			Board.Where(m => m.StartsWith("Good Job!")).Select(m => m.Substring(28)));
	}

	[Fact]
	public void FifthBarrelMakesAFuelBoss()
	{
		PlayLevel();
		// The repeated 4 counts once, so four distinct barrels give a count of 4 and no boss badge
		// yet.
		foreach (int i in new[] { 1, 2, 4, 4, 7 })
			Logic.SetFuelCollected(i);
		Assert.Equal(4, Logic.GetFuelCollectedCount());
		Assert.False(Passed("RVW-ORST-2-FUEL-1"));
		Logic.SetFuelCollected(8);
		Assert.True(Passed("RVW-ORST-2-FUEL-1"));
		// The boss message is posted before the delivery count of 5 that the fifth barrel brings.
		Assert.Equal(new[] { "Delivered All the Fuel barrels! You are a Fuel Boss!", "Fuel Delivered! Number of Fuel Barrels Delivered: 5" },
			Board.Skip(5));
	}

	[Fact]
	public void SavedFuelMakesAFuelBossWhenTheLevelStarts()
	{
		Do("type #0 ann", "type #1 pw", "click LOGIN");
		// These are five saved barrels, so starting the level grants the boss badge from stored
		// progress.
		Give("RVW-ORST-1-FUEL-1", "RVW-ORST-1-FUEL-2", "RVW-ORST-1-FUEL-3", "RVW-ORST-1-FUEL-5", "RVW-ORST-1-FUEL-8");
		Assert.False(Passed("RVW-ORST-2-FUEL-1"));
		PlayLevel();
		Assert.True(Passed("RVW-ORST-2-FUEL-1"));
	}

	[Fact]
	public void MetaBadgesComeWhenAllTheirRequirementsArePassed()
	{
		PlayLevel();
		var earned = new List<string>();
		Session.current.AchievementEarned += a => earned.Add(a.slug);
		Give("RVW-ORST-1-CRYSTAL-1", "RVW-ORST-1-CRYSTAL-2", "RVW-ORST-1-CRYSTAL-3", "RVW-ORST-1-CRYSTAL-4", "RVW-ORST-1-CRYSTAL-5");
		Assert.False(Passed("RVW-ORST-2-CRYSTAL-1"));
		Give("RVW-ORST-1-CRYSTAL-6", "RVW-ORST-1-CRYSTAL-6");
		Give("RVW-ORST-1-CHARGE-1", "RVW-ORST-1-CHARGE-2", "RVW-ORST-1-CHARGE-3", "RVW-ORST-1-CHARGE-4", "RVW-ORST-1-CHARGE-5");
		Assert.True(Passed("RVW-ORST-2-CRYSTAL-1") && Passed("RVW-ORST-2-CHARGE-1") && !Passed("RVW-ORST-3-OPERATIONRESET-1"));
		Give("RVW-ORST-2-FUEL-1");
		// The duplicate CRYSTAL-6 raises one event, and the crystal meta badge follows right after
		// it. After 13 events (6 crystals, 1 meta, 5 charges, 1 meta), FUEL-1 comes, then the top
		// badge once all three metas pass.
		Assert.Equal(new[] { "RVW-ORST-1-CRYSTAL-6", "RVW-ORST-2-CRYSTAL-1" }, earned.Skip(5).Take(2));
		Assert.Equal(new[] { "RVW-ORST-2-FUEL-1", "RVW-ORST-3-OPERATIONRESET-1" }, earned.Skip(13));
		Assert.True(Board.Contains("Delivered All the Unobtainium Samples! You are a Crystal Wizard!")
			&& Board.Contains("Delivered All the Charge Cubes! You are a Charge Master!"));
	}

	[Fact]
	public void SessionsKeepWhatIsPassedAndTheirVariablesWhereTheyShould()
	{
		var ann = new LocalSession("ann");
		int raised = 0;
		ann.AchievementEarned += a => raised++;
		// Sending the same slug twice raises the event once.
		ann.SendAchievements(new AchievementRef("RVW-ORST-2-ZONE-1"), new AchievementRef("RVW-ORST-2-ZONE-1"));
		ann.SetUserVariable("SeenTutorial x", "True");
		Assert.True(ann.IsOnline() && raised == 1);
		// A new session with the same name reloads both the passed slug and the variable, so these
		// persist per user.
		var again = new LocalSession("ann");
		Assert.True(again.CheckAchievement(new AchievementRef("RVW-ORST-2-ZONE-1")) && again.GetUserVariable("SeenTutorial x") == "True");
		Assert.Equal(new[] { "RVW-ORST-2-ZONE-1" }, again.GetAchievements().Where(a => a.passed).Select(a => a.slug));
		again.SetUserVariable("SeenTutorial x", null);
		Assert.Null(new LocalSession("ann").GetUserVariable("SeenTutorial x"));
		// The user file holds lines of the form "passed slug\tTrue", which a later session reads.
		// Lines added this way grant no meta badge until RecheckMetaAchievements runs.
		File.AppendAllText(Path.Combine(dataFolder, "Users", "ann.txt"), string.Join("", Enumerable.Range(1, 5).Select(i => "passed RVW-ORST-1-CHARGE-" + i + "\tTrue\n")));
		var old = new LocalSession("ann");
		old.RecheckMetaAchievements();
		Assert.True(old.CheckAchievement(new AchievementRef("RVW-ORST-2-CHARGE-1")));
		LocalSession.ClearUsers();
		Assert.False(new LocalSession("ann").CheckAchievement(new AchievementRef("RVW-ORST-2-ZONE-1")));

		var guest = new GuestSession();
		guest.SetUserVariable("CubeCollected", "2");
		// A guest keeps variables in memory but creates no Users folder.
		Assert.True(!guest.IsOnline() && guest.GetUserVariable("CubeCollected") == "2" && !Directory.Exists(Path.Combine(dataFolder, "Users")));
		var none = new NullSession();
		none.SendAchievements(new AchievementRef("RVW-ORST-2-ZONE-1"));
		none.SetUserVariable("CubeCollected", "2");
		// The null session stores neither achievements nor variables.
		Assert.True(!none.CheckAchievement(new AchievementRef("RVW-ORST-2-ZONE-1")) && none.GetUserVariable("CubeCollected") == null);
	}

	[Fact]
	public void BoardTakesTheTextOfEachMessageThatHasOne()
	{
		PlayLevel();
		var center = Object.FindObjectOfType<MessageCenterOPRST>();
		// Broadcasting every message id with "#" appends "#" to each text, and the board ends up
		// exactly these ten lines in enum order.
		foreach (MessageCenterOPRST.MessageID id in System.Enum.GetValues(typeof(MessageCenterOPRST.MessageID)))
			center.BroadCastMessage_OPRST(id, "#");
		Assert.Equal(new[] { "Picked Up the Charge Cube#", "Picked Up Unobtainium Samples#", "Picked Up the Fuel Barrel#",
			"Good Job! You have Unlocked #", "Fuel Delivered! Number of Fuel Barrels Delivered: #",
			"Crystal Delivered! Number of Crystals Delivered: #", "Delivered All the Fuel barrels! You are a Fuel Boss!#",
			"Delivered All the Unobtainium Samples! You are a Crystal Wizard!#",
			"Delivered All the Charge Cubes! You are a Charge Master!#", "Congratulation! Operation Reset Mission Completed!!#" }, Board);
	}
}
