/*
 * Sets up a single persistent manager before other scripts run. Later copies are destroyed, and
 * the first instance then prepares the time scale, a global shader value and the item database. It
 * starts Steam and requests current user stats only if Steam initialized.
 */
using Steamworks;
using UnityEngine;

namespace Wish
{
    /// <summary>
    /// The very low execution order makes this Awake run ahead of other scripts' Awake methods.
    /// </summary>
    [DefaultExecutionOrder(-10000000)]
    public class SharedManager : MonoBehaviour
    {
        public static SharedManager Instance;
        private Callback<UserStatsReceived_t> userStatsReceivedCallback;

        void Awake()
        {
            // Singleton
            if (Instance != null && Instance != this)
            {
                // Returning here keeps a duplicate from repeating the global setup.
                DestroyImmediate(gameObject);
                return;
            }
            else
            {
                Instance = this;
            }
            
            // Prepare global shared manager
            Time.timeScale = 1.0f;
            DontDestroyOnLoad(gameObject);
            Shader.SetGlobalFloat("_GlobalLightIntensity", 1.0f);
            ItemDatabase.ConstructDatabase();
            
            // Start up Steam services
            SteamAPI.Init();
            
            if (!SteamManager.Initialized)
                return;

            userStatsReceivedCallback = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            SteamUserStats.RequestCurrentStats();
        }
        
        void Start()
        {
            EasySelection.EasySelectOff();
        }

        void OnUserStatsReceived(UserStatsReceived_t callback)
        {
        }
    }
}
