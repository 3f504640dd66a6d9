/*
 * An NPC whose fixed-step update defers to the base NPC behaviour.
 */
using DG.Tweening;
using QFSW.QC;
using UnityEngine;

namespace Wish
{
    public class Lynn : NPCAI
    {
        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            Input.GetKeyDown(KeyCode.R);
        }
    }
}
