/*
 * Scene lookup holder: a lazily found singleton exposing dictionaries keyed by scene index and
 * name, with GetCurrentSceneSettings resolving the active scene through
 * ScenePortalManager.ActiveSceneIndex.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Wish
{
    public class SceneSettingsManager : SerializedMonoBehaviour
    {
        /// <summary>
        /// The first access searches with FindObjectOfType and caches the result; if none exists
        /// the field stays null and each later access searches again.
        /// </summary>
        public static SceneSettingsManager Instance 
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SceneSettingsManager>();
                }
                return _instance;
            }
        }

        private static SceneSettingsManager _instance;

        // Runtime Dictionaries
        [SerializeField]
        public Dictionary<int, SceneSettings> sceneDictionary = new Dictionary<int, SceneSettings>();
        [SerializeField]
        public Dictionary<string, SceneSettings> sceneNameDictionary = new Dictionary<string, SceneSettings>();
        [SerializeField]
        public Dictionary<string, int> sceneIndexDictionary = new Dictionary<string, int>();
    
        public SceneSettings GetCurrentSceneSettings
        {
            get
            {
                // Returns null both for an index with no entry and for a null or destroyed asset,
                // which Unity's object truth test treats as false.
                if (!sceneDictionary.TryGetValue((int)ScenePortalManager.ActiveSceneIndex, out SceneSettings settings) || !settings)
                    return null;

                return settings;
            }
        }
    }
}
