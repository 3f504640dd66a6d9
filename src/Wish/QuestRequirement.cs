/*
 * Base type for quest requirements, each of which checks a quest and may append progress text.
 * QuestProgress pairs a progress key with a goal that defaults to 1.
 */
using System;
using TMPro;
using UnityEngine;

namespace Wish
{
    [Serializable]
    public abstract class QuestRequirement
    {
        /// <summary>
        /// Shared TextMeshPro opening tags; subclasses close them with &lt;/color&gt;.
        /// </summary>
        public static string completeColor = "<color=#B7FFA3>";
        public static string notCompleteColor = "<color=#FFA0A0>";
        public abstract bool CheckForCompletion(Quest quest, TextMeshProUGUI questProgressTMP);
    }

    [Serializable]
    public class QuestProgress
    {
        public string progress;
        public float amount = 1.0f;
    }
}
