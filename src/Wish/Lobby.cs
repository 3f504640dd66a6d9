using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;

namespace Wish {    
    /// <summary>
    /// On the server only, each frame it checks every PlayerInfoPanel under this object and starts
    /// the game once all are ready; it skips while a scene transition is under way.
    /// </summary>
    public class Lobby : MonoBehaviour {
        private void Update() {
            if (!NetworkManager.Instance || !NetworkManager.Instance.IsServer || GameManager.SceneTransitioning) return;

            PlayerInfoPanel[] playerInfoPanels = GetComponentsInChildren<PlayerInfoPanel>();

            foreach(var panel in playerInfoPanels)
            {
                // One unready panel ends this frame's check; with no panels at all, the loop is
                // empty and the game starts.
                if(panel.networkObject.ready == false) return;
            }

            MainMenuController.Instance.PlayGame();
        }
    }
}
