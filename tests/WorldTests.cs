using System;
using TMPro;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class WorldTests : WorldTest
	{
		string Text(object owner, string field) => ((TextMeshProUGUI)Field(owner, field)).text;

		// B3: time of day, weather, sleep and the overnight update
		[Fact]
		public void ANewDayReadsSixAmTurnsRedAtTenPmAndHoldsAtTenToMidnightWhileAwake()
		{
			DayCycle day = MakeDay();
			StandIn.RunFrames(2);
			Assert.Equal("Day 1", Text(day, "_dayTMP"));
			Assert.Equal("06: 00 AM", Text(day, "_timeTMP"));
			day.Time = new DateTime(1, 2, 1, 22, 0, 0, DateTimeKind.Utc);
			StandIn.RunFrames(2);
			Assert.Equal("<color=red>10: 00 PM", Text(day, "_timeTMP"));
			day.Time = new DateTime(1, 2, 1, 23, 45, 0, DateTimeKind.Utc);
			StandIn.RunFrames(1200);
			Assert.Equal(new DateTime(1, 2, 1, 23, 50, 0), day.Time);
			Assert.Equal(1, DayCycle.Day);
			Assert.False(Player.Sleeping);
			AssertNoExceptions();
		}

		[Fact]
		public void ABedOfSomeoneNotMarriedToThePlayerRefusesSleep()
		{
			MakeDay();
			Bed bed = MakeBed(new Vector3(20, 10));
			bed.hasMarriageRequirement = true;
			bed.NPC = "Anne";
			Player.transform.position = new Vector3(17, 10);
			Assert.True(WalkRightUntil(() => DialogueController.Instance.DialogueOnGoing));
			StandIn.RunFrames(120);
			Assert.StartsWith("You must be married to Anne to sleep in their bed!", Text(DialogueController.Instance, "_bustTMP"));
			Assert.True(AnswerFirstUntil(() => !DialogueController.Instance.DialogueOnGoing));
			Assert.False(Player.Sleeping);
			AssertNoExceptions();
		}
	}
}
