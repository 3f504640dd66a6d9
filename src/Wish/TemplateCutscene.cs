/*
 * A minimal cutscene that waits for one Continue signal, then completes and calls ShowAllUI.
 */
using System.Collections;
using UnityEngine;

namespace Wish
{
    public class TemplateCutscene : Cutscene
    {
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            yield return WaitForContinue();
            Complete();
        }
    }
}
