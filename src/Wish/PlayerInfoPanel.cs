using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Generated;
using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Wish {
    /// <summary>
    /// Lobby panel for one networked player, built on the generated behavior. On network start the
    /// owner applies its current save's styles to the main menu's character-creation layers, while
    /// other players' copies get their ready and edit buttons disabled. Every frame the ready
    /// button turns green or red from the synced ready flag. The ChangeAppearance RPC does nothing,
    /// and ChangeReady flips the synced flag.
    /// </summary>
    public class PlayerInfoPanel : PlayerInfoPanelBehavior {
        [SerializeField] UnityEngine.UI.Button _readyButton;
        [SerializeField] UnityEngine.UI.Button _editButton;

        [SerializeField] PlayerAnimationLayersMainMenu playerAnimations;

        protected override void NetworkStart() {
            if(networkObject.IsOwner)
            {
                CharacterClothingStyles.Instance.SetCharacterStyles(MainMenuController.Instance.createCharacterAnimationLayers, GameSave.Instance.CurrentSave.characterData);
            }
            else
            {
                _readyButton.interactable = false;
                _editButton.interactable = false;
            }
        }

        private void Update() {
            // networkObject stays null until Initialize runs, so nothing is drawn before then.
            if (networkObject == null) return;

            if (networkObject.ready)
            {
                // Starts from the default block so only the normal colour differs between states.
                ColorBlock readyColors = ColorBlock.defaultColorBlock;
                readyColors.normalColor = Color.green;
                _readyButton.colors = readyColors;
            }
            else 
            {
                ColorBlock readyColors = ColorBlock.defaultColorBlock;
                readyColors.normalColor = Color.red;
                _readyButton.colors = readyColors;
            }
            
            // Applies the local current save's appearance to the owner's panel every frame.
            if (networkObject.IsOwner)
            {
                CharacterClothingStyles.Instance.SetCharacterStyles(playerAnimations, GameSave.Instance.CurrentSave.characterData);
            }
        }

        public override void ChangeAppearance(RpcArgs args)
        {
        }

        public void ChangeReady()
        {
            // Goes through the property setter, which sets dirty bit 0x1 so the new value is sent
            // to the other players.
            networkObject.ready = !networkObject.ready;
        }

        public void EditAppearance()
        {
            MainMenuController.Instance.NewCharacterMenu();
        }
    }
}
