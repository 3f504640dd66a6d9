/*
 * Places a barn like any decoration, then after a 0.05 second tween delay sets the world
 * "PlacedBarn" flag and recomputes farm animal capacity.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class BarnPlaceable : Placeable
    {
        protected override void PlaceDecoration()
        {
            base.PlaceDecoration();
            DOVirtual.DelayedCall(0.05f, () =>
            {
                GameSave.Instance.SetProgressBoolWorld("PlacedBarn", true);
                FarmAnimalHandler.Instance.SetupAnimalCapacity();
            });
        }
    }
}
