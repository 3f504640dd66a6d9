/*
 * A serializable record pairing a caller string with a ButtonType, an enum of sixteen named
 * buttons.
 */
using System;

namespace Wish
{
    [Serializable]
    public class DisableButton
    {
        public string caller;
        public ButtonType buttonType;
    }
    
    public enum ButtonType
    {
        Up, Down, Right, Left, Jump,
        Dash, ItemF, ItemR, Light, Heavy, Interact, SkillTreeMap, Inventory, Remap, Pause, PartyMenu
    }
}
