using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class BuildingTests : TownTest
	{
		// E7: small interactables (record player, present, mine lock and gate, fountain, sign, trampoline and jump zones, the wish jar, the stove)
		[Fact]
		public void TheFountainRaisesManaByFiveOnlyOnTheFirstTouch()
		{
			var go = new GameObject("Fountain");
			go.SetActive(false);
			Make<Transform>("Graphics", go.transform);
			var fountain = go.AddComponent<EliosFountain>();
			go.SetActive(true);
			fountain.progress = ScriptableObject.CreateInstance<Progress>();
			fountain.progress.progressID = "EliosFountain";
			float mana = Player.MaxMana;
			fountain.Interact(0);
			fountain.Interact(0);
			NoExceptions();
			Assert.Equal(mana + 5, Player.MaxMana);
			Assert.False(fountain.InteractionPoint.canInteract);
			Assert.Equal(new[] { "+5 Mana" }, NotificationStack.Instance.GetComponentsInChildren<Notification>().Select(n => n.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
		}
	}
}
