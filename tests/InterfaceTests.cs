using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class InterfaceTests : GameTest
	{
		// L1: notifications, hints and floating text
		[Fact]
		public void RepeatedNotificationAddsAmountsAndIsGoneAfterEightSeconds()
		{
			var prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			var prefab = new GameObject("Notification");
			prefab.transform.SetParent(prefabs.transform);
			prefab.AddComponent<CanvasGroup>();
			var notification = MultiplayerTests.Wire(prefab.AddComponent<Notification>());
			var stack = MultiplayerTests.Wire(new GameObject("NotificationStack").AddComponent<NotificationStack>());
			typeof(NotificationStack).GetField("notificationPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(stack, notification);

			NotificationStack.Instance.SendNotification("Wood", 10100, 2);
			StandIn.RunFrames(60);
			NotificationStack.Instance.SendNotification("Wood", 10100, 2);
			var shown = stack.GetComponentsInChildren<Notification>();
			Assert.Single(shown);
			Assert.Contains(shown[0].GetComponentsInChildren<TextMeshProUGUI>(true), t => t.text == "x4");
			StandIn.RunFrames(7 * 60);
			Assert.Single(stack.GetComponentsInChildren<Notification>());
			StandIn.RunFrames(2 * 60);
			Assert.Empty(stack.GetComponentsInChildren<Notification>());
			AssertNoExceptions();
		}
	}
}
