using UnityEngine;
using TMPro;

namespace Wish
{
    /// <summary>
    /// In multiplayer, counts the network players whose sleeping flag is set and shows "Players
    /// Sleeping: n/total" while at least one sleeps; the label is hidden from Awake and whenever
    /// none sleep, and single-player never shows it.
    /// </summary>
    public class PlayerSleepCount : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI playerSleepCount;

        void Awake()
        {
            playerSleepCount.gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            if (GameManager.Multiplayer)
            {
                int sleepingPlayers = 0;
                foreach (var p in NetworkGameManager.Instance.networkPlayers.Values)
                {
                    // Reads each player's synced sleeping field; the total is the number of
                    // entries in networkPlayers.
                    if (p.networkObject.sleeping) sleepingPlayers += 1;
                }

                if (sleepingPlayers > 0)
                {
                    playerSleepCount.gameObject.SetActive(true);
                    playerSleepCount.text = "Players Sleeping: " + sleepingPlayers + "/" + NetworkGameManager.Instance.networkPlayers.Count;
                }
                else
                {
                    playerSleepCount.gameObject.SetActive(false);
                }
            }
        }
    }
}
