/*
 * Builds a cliff mesh from a depth profile. MakeList sizes zValues from the MeshGenerator's
 * default square, and SetMesh slices that square into pixelWidth-wide columns whose edges read
 * consecutive zValues before regenerating the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish {
    public class ClifMaker : MonoBehaviour {
        [Sirenix.OdinInspector.ListDrawerSettings(ShowPaging = false)]
        public List<int> zValues;
        public int height;
        private MeshGenerator _meshGenerator;
        public int pixelWidth;
        public bool setEditting = true;

        [Sirenix.OdinInspector.Button]
        public void SetMesh() {
            _meshGenerator = GetComponent<MeshGenerator>();
            // Leaves the mesh untouched when pixelWidth is zero or there are no depths.
            if (pixelWidth == 0 || zValues == null || zValues.Count <= 0) return;

            _meshGenerator.SetDefault();
            var template = _meshGenerator.Squares[0];
            _meshGenerator.Squares.Clear();
            var width = Mathf.RoundToInt(template.TopRight.x - template.TopLeft.x);

            // Column n spans zValues[n] and zValues[n+1]. With width 48 and pixelWidth 12, columns
            // 0 to 3 read up to index 4, which MakeList's six entries cover.
            for (var x = 0; x < width; x += pixelWidth) {
                var column = x / pixelWidth;
                // Each depth lowers the top edge by that amount and pushes the bottom edge forward
                // in z by the same amount.
                var square = new Square {
                    TopLeft = new Vector3(template.TopLeft.x + x, height - zValues[column], height),
                    TopRight = new Vector3(template.TopLeft.x + x + pixelWidth, height - zValues[column + 1], height),
                    BotLeft = new Vector3(template.BotLeft.x + x, 0f, zValues[column]),
                    BotRight = new Vector3(template.BotLeft.x + x + pixelWidth, 0f, zValues[column + 1])
                };
                square.GenerateRandomColor();
                _meshGenerator.Squares.Add(square);
            }

            if (height < template.TopLeft.y) {
                _meshGenerator.Flatten(setEditting);
            }

            _meshGenerator.GenerateMesh();
        }

        [Sirenix.OdinInspector.Button]
        public void MakeList() {
            _meshGenerator = GetComponent<MeshGenerator>();
            _meshGenerator.SetDefault();
            var template = _meshGenerator.Squares[0];
            var width = Mathf.RoundToInt(template.TopRight.x - template.TopLeft.x);

            zValues = new List<int>();
            // Holds width / pixelWidth + 2 zeros, one more than SetMesh reads. pixelWidth must be
            // nonzero here, or the integer division throws.
            for (var i = 0; i < width / pixelWidth + 2; i++) {
                zValues.Add(0);
            }
        }
    }
}
