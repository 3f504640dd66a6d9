/*
 * Scene marker for a fish spawn point that hands out weighted random fish names from its
 * serialized table.
 */
using UnityEngine;

namespace Wish {
public class FishSpawner : MonoBehaviour {
	public RandomStringArray _fish;

	public ushort ID {
		get;
		set;
	}

	public Fish CurrentFish {
		get;
		set;
	}

	public string GetFish() {
		return _fish.RandomItem();
	}

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Fish.png");
    }
}
}
