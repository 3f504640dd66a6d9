/*
 * Drives the startup loading screen. It first sets the flag that tells CharacterClothingStyles to
 * skip its own Resources load. A single coroutine then opens an asset bundle, copies its
 * ClothingLayerData and ItemData into shared static tables, builds the clothing lookup tables, and
 * finally loads the requested scene. Each stage resets the progress value and updates the fill
 * image and label as it goes, yielding a frame every few items so the screen can redraw. Start
 * runs this once, for scene index 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Wish
{
    public class LoadMainMenu : MonoBehaviour
    {
        public GameObject loadingScreen;
        public Image fill;
        public TextMeshProUGUI text;
        float m_Progress = 0;
        /// <summary>
        /// Static so that it survives the scene change. CharacterClothingStyles.Awake reads it to
        /// decide whether to build its tables itself.
        /// </summary>
        public static bool LoadedFromMainMenu = false;
        
        // Start is called before the first frame update
        void Start()
        {
            // Set before loading begins, so any CharacterClothingStyles that wakes in the loaded
            // scene sees true.
            LoadedFromMainMenu = true;
            LoadLevel(1);
        }

        public void LoadLevel(int sceneIndex)
        {
            loadingScreen.SetActive(true);
            StartCoroutine(LoadAsync(sceneIndex));
        }


          IEnumerator LoadAsync(int sceneIndex)
        {
            m_Progress = 0;
            fill.fillAmount = 0;
             // Opens the bundle from the StreamingAssets folder. Every later stage reads from this
             // one request's assetBundle.
             var bundleLoadRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, "spritesheet"));
            m_Progress = 0;
            
            while (bundleLoadRequest.isDone == false)
            {
                Debug.Log(bundleLoadRequest.progress);
                // Divides raw progress by 0.91 and clamps it, so a raw 0.455 shows as 50% and any
                // value of 0.91 or more shows as 100%.
                m_Progress = Mathf.Clamp01(bundleLoadRequest.progress / .91f);
                fill.fillAmount = m_Progress;
                string m_Text = "Clothes";
                if (m_Progress < .2f)
                {
                    m_Text = "Loading Friendly Neighbors...";
                }
                else if(m_Progress < .4f)
                {
                    m_Text = "Loading Secret Emotes...";
                }
                else if(m_Progress < .6f)
                {
                    m_Text = "Loading Snarky Neighbors...";
                }
                else if(m_Progress < .8f)
                {
                    m_Text = "Accumulating Floofy Critters...";
                }
                else
                {
                    m_Text = "Devising Snaccoons...";
                }
                
                // Truncates the percentage and appends it with no space. For example, progress
                // 0.376 displays "Loading Secret Emotes...37%".
                text.text = m_Text + (int)(m_Progress * 100) + "%";

                yield return null;
            }
            m_Progress = 0;
            
            // Loads the assets asynchronously. allAssets is read only after isDone, once the full
            // set is available.
            var loadClothing = bundleLoadRequest.assetBundle.LoadAllAssetsAsync<ClothingLayerData>();

            while (loadClothing.isDone == false)
            {
                m_Progress = Mathf.Clamp01(loadClothing.progress / .91f);
                fill.fillAmount = m_Progress;
                string m_Text = "Loading Clothing...";
                
                text.text = m_Text + (int)(m_Progress * 100) + "%";

                yield return null;
            }

            // Replaces the shared static array outright, sized to the number of clothing assets in
            // the bundle.
            CharacterClothingStyles.allClothing = new ClothingLayerData[loadClothing.allAssets.Length];
            m_Progress = 0;
            
            for (int i = 0; i < loadClothing.allAssets.Length; i++)
            {
                m_Progress = Mathf.Clamp01((float)i/loadClothing.allAssets.Length);
                fill.fillAmount = m_Progress;
                var a = loadClothing.allAssets[i];
                CharacterClothingStyles.allClothing[i] = a as ClothingLayerData;
                string m_Text = "Suiting up Characters...";
                
                text.text = m_Text + (int)(m_Progress * 100) + "%";
                // Yields when i is 1, 6, 11 and so on, about one frame per five assets, so the
                // loading text can redraw.
                if (i % 5 == 1)
                {
                    yield return null;
                }
            }

            m_Progress = 0;
            // Yielding an IEnumerator runs it as a nested coroutine and waits for it to finish, so
            // items are registered before the clothing tables are built.
            yield return LoadItemsAsync(bundleLoadRequest);
            // Builds ClothingStyles and OrderedIDs from allClothing, which must already be filled
            // by the loop above.
            yield return LoadAsync();
            
            
            // 4. Load the main menu
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
            m_Progress = 0;

            while (operation.isDone == false)
            {
                // Divides scene-load progress by 0.9 and clamps it, so a raw 0.45 shows as 50%.
                m_Progress = Mathf.Clamp01(operation.progress / .9f);
                fill.fillAmount = m_Progress;
                text.text = "Loading dragons... " + (int)(m_Progress * 100) + "%";
                yield return null;
            }
        }
          
          void LoadAllClothing(){ 
              StartCoroutine(LoadAsync());
          }
          
          /// <summary>
          /// Repeats CharacterClothingStyles' table build on its static fields, so the tables exist
          /// before the next scene's Awake runs. ClothingStyles is replaced with a new dictionary,
          /// while OrderedIDs receives one Add per layer.
          /// </summary>
          IEnumerator LoadAsync()
          {
              m_Progress = 0;
              CharacterClothingStyles.ClothingStyles = new Dictionary<ClothingLayer, Dictionary<string, ClothingLayerData>>();
              int count = 0;
              foreach (ClothingLayerData c in CharacterClothingStyles.allClothing)
              {
                  foreach (ClothingLayerInfo info in c.ClotherLayerInfo)
                  {
                      if (!CharacterClothingStyles.ClothingStyles.ContainsKey(info.clothingLayer))
                      {
                          CharacterClothingStyles.ClothingStyles.Add(info.clothingLayer, new Dictionary<string, ClothingLayerData>());
                      }

                      CharacterClothingStyles.ClothingStyles[info.clothingLayer][c.name] = c;
                  }
                  
                  count++;
                  // Progress is the number of assets processed over the total. For example, 25 of
                  // 200 assets shows 12%.
                  m_Progress = (float)count / CharacterClothingStyles.allClothing.Length;
                  text.text =  "Compiling Quentins... " + (int)(m_Progress * 100) + "%";
                  fill.fillAmount = m_Progress;
                  // Yields after assets 1, 11, 21 and so on, about once every ten assets.
                  if (count % 10 == 1)
                  {
                      yield return null;
                  }
              }
            
              Debug.Log("Complete1");
            
              count = 0;

              foreach (var dict in CharacterClothingStyles.ClothingStyles)
              {
                  var order = CharacterClothingStyles.ClothingStyles[dict.Key].OrderBy(pair => pair.Value.order);
                  var styles = new List<string>();
                  foreach (var cur in order)
                  {
                      if (cur.Value.availableAtCharacterSelect)
                      {
                          styles.Add(cur.Key);
                      }
                  }

                  CharacterClothingStyles.OrderedIDs.Add(dict.Key, styles);
                  count++;
                  // Progress here counts layers rather than assets. For example, 3 of 10 layers
                  // shows 30%.
                  m_Progress = (float)count/CharacterClothingStyles.ClothingStyles.Count;
                  fill.fillAmount = m_Progress;
                  text.text =  "Squashing bugs... " + (int)(m_Progress * 100) + "%";
                  if (count % 10 == 1)
                  {
                      yield return null;
                  }
              }

              Debug.Log("Complete2");
          }

          IEnumerator LoadItemsAsync(AssetBundleCreateRequest bundleLoadRequest )
          {
              // Items are loaded synchronously in one call; the loop that follows only spreads
              // their registration over frames.
              var itemList = bundleLoadRequest.assetBundle.LoadAllAssets<ItemData>();
              // Replaces the item table with a fixed-size array indexed directly by item id, so
              // every id must be below its length, and items sharing an id overwrite one another.
              ItemDatabase.items = new ItemData[65535];
              string m = "";
              int count = 0;
              
              for (int i = 0; i < itemList.Length; i++)
              {
                  ItemDatabase.items[itemList[i].id] = itemList[i];
                  ItemDatabase.ids.Add(Utilities.RemoveWhitespace(itemList[i].name).ToLower(), itemList[i].id);
                  // Invokes each item's Awake by hand as the item is registered.
                  itemList[i].Awake();
                  m += itemList[i].name + "\n";
                  // Progress is read before count is incremented, so it lags one item behind and
                  // the first item shows 0%.
                  m_Progress = (float)count / itemList.Length;
                  text.text =  "Digging Mines..." + (int)(m_Progress * 100) + "%";
                  fill.fillAmount = m_Progress;
                  count ++;
                  if (count % 10 == 1)
                  {
                      yield return null;
                  }
              }

              // Set only after every item in the bundle has been registered.
              ItemDatabase.constructed = true;
              
          }
          
    }
}
