/*
 * Keeps static lookup tables that map a clothing layer to style names and then to
 * ClothingLayerData assets, plus a per-layer list of the style names offered at character select,
 * sorted by each asset's order value. It uses these tables to apply a character's saved style
 * strings to animation layers. The tables are built either by LoadMainMenu before the scene change
 * or, when LoadedFromMainMenu is false, by Awake from Resources. ClothingStyles, OrderedIDs and
 * allClothing are static, so they outlive this component and are shared with LoadMainMenu. Every
 * lookup needs the tables built first: GetStyle indexes ClothingStyles[layer] directly, and the
 * SetCharacterStyles overloads read OrderedIDs[t] for each layer found in ClothingStyles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QFSW.QC;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace Wish

{
    /// <summary>
    ///     Holds the clothing style dictionaries for every piece of clothing in game. When the game was not started from
    ///     the main menu, Awake loads all clothing from Resources and builds the dictionaries itself.
    /// </summary>
    public class CharacterClothingStyles : SingletonBehaviour<CharacterClothingStyles>
    {
        /// <summary>
        /// Maps each layer to a table of asset names and assets. An asset that lists several layers
        /// appears under each of them with the same name key, and a later asset with the same name
        /// on a layer replaces the earlier one.
        /// </summary>
        [HideInInspector]
        public static Dictionary<ClothingLayer, Dictionary<string, ClothingLayerData>> ClothingStyles =
            new Dictionary<ClothingLayer, Dictionary<string, ClothingLayerData>>();

        /// <summary>
        /// Holds, for each layer, the names of styles flagged availableAtCharacterSelect, in
        /// ascending order value. Element 0 is the default style written into empty slots. A layer
        /// with no selectable styles gets an empty list, which callers guard with Count &gt; 0.
        /// </summary>
        [HideInInspector]
        public static Dictionary<ClothingLayer, List<string>> OrderedIDs =
            new Dictionary<ClothingLayer, List<string>>();

        [HideInInspector]
        public Dictionary<string, Outfit> Outfits = new Dictionary<string, Outfit>();
        /// <summary>
        /// Holds the assets the tables are built from. It is filled either by GetAllClothing or by
        /// LoadMainMenu from the asset bundle.
        /// </summary>
        public static ClothingLayerData[] allClothing;

        private void Awake()
        {
            // When the main menu has already loaded and indexed the clothing, the rebuild is
            // skipped and the static tables from that load stay in place.
            if (LoadMainMenu.LoadedFromMainMenu == false)
            {
                GetAllClothing();

                SetupClothingStyleDictionary();
                foreach (var dict in ClothingStyles)
                {
                    // OrderBy is a stable sort, so styles with equal order values keep the
                    // dictionary's enumeration order. Example: Hat styles A=2, B=0 and C=1, with
                    // only A and C selectable, give the list [C, A].
                    var order = ClothingStyles[dict.Key].OrderBy(pair => pair.Value.order);
                    var hat = new List<string>();
                    foreach (var cur in order)
                    {
                        if (cur.Value.availableAtCharacterSelect)
                        {
                            hat.Add(cur.Key);
                        }
                    }

                    OrderedIDs.Add(dict.Key, hat);
                }
            }
        }

        void LoadAllClothing(){ 
            StartCoroutine(LoadAsync());
        }
        
        /// <summary>
        /// Does the same table build as a coroutine. It yields a frame after each asset and after
        /// each selectable style, spreading the work over many frames instead of doing it all in
        /// one call.
        /// </summary>
        IEnumerator LoadAsync()
        {
            ClothingStyles = new Dictionary<ClothingLayer, Dictionary<string, ClothingLayerData>>();
            foreach (ClothingLayerData c in allClothing)
            {
                foreach (ClothingLayerInfo info  in c.ClotherLayerInfo)
                {
                    if (!ClothingStyles.ContainsKey(info.clothingLayer))
                    {
                        ClothingStyles.Add(info.clothingLayer, new Dictionary<string, ClothingLayerData>());
                    }

                    ClothingStyles[info.clothingLayer][c.name] = c;
                }

                yield return null;
            }
            
            Debug.Log("Complete1");
            
            //Adding to the Outfit dictionary
            SetupOutfitDictionary();

            foreach (var dict in ClothingStyles)
            {
                var order = ClothingStyles[dict.Key].OrderBy(pair => pair.Value.order);
                var styles = new List<string>();
                foreach (var cur in order)
                {
                    if (cur.Value.availableAtCharacterSelect)
                    {
                        styles.Add(cur.Key);
                        yield return null;
                    }
                }

                OrderedIDs.Add(dict.Key, styles);
                yield return null;
            }

            Debug.Log("Complete2");
        }

        [Button]
        public void GetAllClothing()
        {
            // Loads every ClothingLayerData asset at the Items/ path inside Resources folders. The
            // Button attribute lets it also be run from the inspector.
            allClothing = Resources.LoadAll<ClothingLayerData>("Items/");
        }
        
        void SetupClothingStyleDictionary()
        {
            // Assigns a new dictionary rather than clearing the old one, so anything still holding
            // the previous instance keeps the old contents.
            ClothingStyles = new Dictionary<ClothingLayer, Dictionary<string, ClothingLayerData>>();
            foreach (ClothingLayerData c in allClothing)
            {
                foreach (ClothingLayerInfo info in c.ClotherLayerInfo)
                {
                    if (!ClothingStyles.ContainsKey(info.clothingLayer))
                    {
                        ClothingStyles.Add(info.clothingLayer, new Dictionary<string, ClothingLayerData>());
                    }

                    ClothingStyles[info.clothingLayer][c.name] = c;
                }
            }
        }

        void SetupOutfitDictionary()
        {
            
        }

        public ClothingLayerData GetStyle(ClothingLayer layer, string style)
        {
            // Swaps a null or whitespace style for the empty string because TryGetValue throws on
            // a null key, while an unknown name returns null. The layer itself must already be
            // present in ClothingStyles, or the indexer throws.
            if (!ClothingStyles[layer].TryGetValue(style.IsNullOrWhitespace() ? "" : style, out var data))
            {
                return null;
            }
            return data;
        }

        public ClothingLayerData GetPlayerStyle(ClothingLayer layer)
        {
            // Reads the saved character's style string for this layer, indexing StyleData by the
            // layer's byte value.
            return (GetStyle(layer, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.StyleData[(byte)layer]));
        }
        
        public ClothingLayerData GetPlayerStyle(PlayerAnimationLayers layers, ClothingLayer layer)
        {
            // Reads the style list last assigned to these layers by SetCharacterStyles, indexed by
            // the layer's integer value.
            return (GetStyle(layer, layers.styleData[(int)layer]));
        }

        public void SetCharacterStyles(PlayerAnimationLayers layers, CharacterData character)
        {
            if (character == null)
            {
                return;
            }
            // Copies StyleData.Values into a new list in the dictionary's enumeration order. The
            // list overload then treats each position in that list as a layer index.
            SetCharacterStyles(layers, character.StyleData.Values.ToList());
        }
        public void SetCharacterStyles(PlayerAnimationLayers layers, string styleData)
        {
            // Parses a space-separated string in which token n is the style for layer n and the
            // literal "null" means unset. Example: "Cap null Boots" becomes ["Cap", "", "Boots"],
            // so layer 1 later receives its default style.
            var dataStr = styleData.Split(' ').Select(s=>s == "null" ? "": s).ToList();
            SetCharacterStyles(layers, dataStr);
        }
        public void SetCharacterStyles(PlayerAnimationLayers layers, IList<string> styleData)
        {
            // Stores the list by reference before defaults are written into it. As a result,
            // GetPlayerStyle(layers, layer) later sees the filled-in names, and the caller's own
            // list is modified too.
            layers.styleData = styleData;
            foreach (ClothingLayer t in (ClothingLayer[])Enum.GetValues(typeof(ClothingLayer)))
            {
                // Leaves untouched any layer that no asset uses, and any layer with no selectable
                // styles.
                if (ClothingStyles.ContainsKey(t) && OrderedIDs[t].Count > 0)
                {
                    // Replaces both null and empty entries with the layer's first selectable
                    // style.
                    if (styleData[(byte)t] == null || styleData[(byte)t] == "")
                    {
                        styleData[(byte)t] = OrderedIDs[t][0];
                    }
                    // A name with no matching asset on this layer clears the layer by passing
                    // nulls, instead of throwing on the dictionary lookup.
                    if (styleData[(byte)t] == null || !ClothingStyles[t].ContainsKey(styleData[(byte)t]) ||
                        ClothingStyles[t][styleData[(byte)t]] == null)
                    {
                        layers.SetClothingLayer(t, null, null, null);
                        continue;
                    }

                    layers.SetClothingLayer(ClothingStyles[t][styleData[(byte)t]]);
                }
            }

            // Calls LateUpdate on the layers immediately after all of them are assigned, rather
            // than waiting for the frame's own call.
            layers.LateUpdate();
        }
        /// <summary>
        /// Fills only null slots with the layer's first selectable style. Empty strings are kept,
        /// unlike the string-list overload, which replaces them as well.
        /// </summary>
        public void GetDefaultStyle(CharacterData character)
        {
            if (character == null)
            {
                return;
            }
            foreach (ClothingLayer t in (ClothingLayer[])Enum.GetValues(typeof(ClothingLayer)))
            {
                if (ClothingStyles.ContainsKey(t) && OrderedIDs[t].Count > 0 && character.StyleData[(byte)t] == null)
                {
                    character.StyleData[(byte)t] = OrderedIDs[t][0];
                }
            }
        }
        /// <summary>
        /// Applies the same null-only defaulting as GetDefaultStyle, writing the defaults into the
        /// character's StyleData, and then sets each layer on the main-menu layers object. Unlike
        /// the PlayerAnimationLayers overload, it does not call LateUpdate afterwards.
        /// </summary>
        public void SetCharacterStyles(PlayerAnimationLayersMainMenu layers, CharacterData character)
        {
            if (character == null)
            {
                return;
            }
            foreach (ClothingLayer t in (ClothingLayer[])Enum.GetValues(typeof(ClothingLayer)))
            {
                if (ClothingStyles.ContainsKey(t) && OrderedIDs[t].Count > 0)
                {
                    if (character.StyleData[(byte)t] == null)
                    {
                        character.StyleData[(byte)t] = OrderedIDs[t][0];
                    }
                    if (character.StyleData[(byte)t] == null || !ClothingStyles[t].ContainsKey(character.StyleData[(byte)t]) ||
                        ClothingStyles[t][character.StyleData[(byte)t]] == null)
                    {
                        layers.SetClothingLayer(t, null);
                        continue;
                    }

                    layers.SetClothingLayer(ClothingStyles[t][character.StyleData[(byte)t]]);
                }
            }
        }
    }
}
