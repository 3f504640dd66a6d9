/*
 * Asset holding an NPC's candidate paths. It picks the one that applies now from character and
 * world progress flags in the game save.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "NPCWalkCycle", fileName = "NPCWalkCycle", order = 13)]
    public class NPCWalkCycle : ScriptableObject
    {
        public List<NPCPath> npcPaths;

        public NPCPath GetQualifyingNPCPath()
        {
            if (npcPaths == null || npcPaths.Count == 0)
                return null;
            // The first path is the fallback. It is returned even when its own tokens are unmet,
            // or when no path qualifies.
            NPCPath highestPriority = npcPaths[0];
            foreach (NPCPath path in npcPaths)
            {
                // Paths are compared against the current best, and ties go to the later path. With
                // priorities 1, 5, 3 and all qualifying, the result is the 5; with 2, 2 both
                // qualifying, it is the second.
                if (path.priority >= highestPriority.priority)
                {
                    // check progress
                    bool qualifies = true;
                    // Every character token must be set. World tokens are checked only after all
                    // character tokens pass, and an empty token list always qualifies.
                    foreach (Progress progress in path.characterProgressTokens)
                    {
                        if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(progress.progressID))
                        {
                            qualifies = false;
                            break;
                        }
                    }
                    if (qualifies)
                    {
                        foreach (Progress progress in path.worldProgressTokens)
                        {
                            if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(progress.progressID))
                            {
                                qualifies = false;
                                break;
                            }
                        }
                    }
                    if (qualifies)
                        highestPriority = path;
                }
            }
            return highestPriority;
        }
    }
}
