/*
 * Loads player clothing sprites from image files in a fixed local folder, with one folder per
 * ClothingLayer value. LoadClothing walks the layers in enum order inside one coroutine and waits
 * for each to finish before starting the next. LoadClothingLayer starts a single layer. Both set
 * LoadedClothing before any file is read, so the flag is true even when no folder exists.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Wish
{
    public class ClothingLoader : SingletonBehaviour<ClothingLoader>
    {
        public bool LoadedClothing { get; set; }

        public void LoadClothing()
        {
            StartCoroutine(LoadClothingRoutine());
        }

        IEnumerator LoadClothingRoutine()
        {
            LoadedClothing = true;
            foreach (ClothingLayer layer in System.Enum.GetValues(typeof(ClothingLayer)))
            {
                yield return LoadClothingLayerRoutine(layer);
            }
        }

        private IEnumerator LoadClothingLayerRoutine(ClothingLayer layer)
        {
            string layerName = layer.ToString();
            DirectoryInfo directoryInfo = new DirectoryInfo("c:/SunHaven/" + layerName + "/");
            if (!directoryInfo.Exists)
                yield break;

            // Only the first file the directory returns is used; any others are ignored.
            FileInfo[] fileList = directoryInfo.GetFiles();
            if (fileList.Length == 0)
                yield break;
            WWW www = new WWW("file:///c://SunHaven//" + layerName + "//" + fileList[0].Name);
            while (!www.isDone)
                yield return null;
            Texture2D texture = www.texture;
            texture.filterMode = FilterMode.Point;
            // The image is treated as a horizontal strip of frames about 40 pixels wide. pixelSize
            // is the width divided by that count, so a 410-wide texture gives 10 frames of 41
            // pixels. Each frame covers the full height, uses a bottom-centre pivot and is set to
            // 24 pixels per unit.
            var spriteAmount = texture.width / 40;
            var sprites = new System.Collections.Generic.List<Sprite>();
            var pixelSize = (float)texture.width / (float)spriteAmount;
            for (int i = 0; i < spriteAmount; i++)
            {
                sprites.Add(Sprite.Create(texture, new Rect(i * pixelSize, 0f, pixelSize, texture.height), new Vector2(0.5f, 0f), 24));
            }

            Player.Instance.AnimationLayers.SetClothingLayer(layer, sprites.ToArray(), null, null);
        }

        public void LoadClothingLayer(ClothingLayer layer)
        {
            LoadedClothing = true;
            StartCoroutine(LoadClothingLayerRoutine(layer));
        }
    }
}
