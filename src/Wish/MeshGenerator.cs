/*
 * Builds a quad mesh, in play mode or in the editor, from a list of Square corner sets and
 * textures it with a sprite. GenerateMesh projects each corner into local space, where z lowers a
 * point and moves it toward negative z. It maps texture coordinates from the sprite's own bounds
 * and replaces the material, the MeshFilter mesh and any MeshCollider mesh before raising
 * OnMeshGenerated. The editor buttons SetDefault, Offset and Table rewrite the squares and then
 * call GenerateMesh, while Flatten only appends squares. The sprite bounds cached during
 * generation are shared state: Table, Flatten and the Min/Max readouts use whatever the last
 * GenerateMesh or SetDefault stored.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

using System;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;
using ZeroFormatter;
using Sirenix.OdinInspector;

namespace Wish
{
    /// <summary>
    /// The high execution order runs this component's Start and Update after scripts with a lower
    /// order, so a sprite or flip change they make in the same frame is seen by Update.
    /// </summary>
    [RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer)), DefaultExecutionOrder(10000)]
    public class MeshGenerator : MonoBehaviour
    {
        [SerializeField] public Material shader;
        [SerializeField] public Sprite sprite;

        /// <summary>
        /// Corners are held at 24 times the sprite's vertex scale, since GenerateMesh divides every
        /// coordinate by 24; z adds depth and lowers the projected y.
        /// </summary>
        [SerializeField, ListDrawerSettings(OnTitleBarGUI = nameof(AddNewSquare), ShowPaging=true)] List<Square> _squares = new List<Square>();
        
        /// <summary>
        /// When false and no Animator is found on this object or a parent, Start disables the
        /// component, so Update never polls for changes.
        /// </summary>
        [SerializeField] public bool animated;

        [SerializeField] public bool flip;
        /// <summary>
        /// Multiplies projected x by SQRT_TWO and drops the SQRT_TWO factor from projected y; it
        /// also widens the cached x bounds.
        /// </summary>
        [SerializeField] public bool rotate;

        [HideInInspector] public Vector3 position;
        /// <summary>
        /// Inspector readouts that turn cached vertex bounds back into square units, rounded: a
        /// _maxXvert of 0.5 shows 12. They read 0 until a sprite has been measured.
        /// </summary>
        [ShowInInspector] public int MaxX => Mathf.RoundToInt(_maxXvert * 24);
        [ShowInInspector] public int MinX => Mathf.RoundToInt(_minXvert * 24);
        [ShowInInspector] public int MaxY => Mathf.RoundToInt(_maxYvert * 24);
        [ShowInInspector] public int MinY => Mathf.RoundToInt(_minYvert * 24);

        public List<Square> Squares
        {
            get => _squares;
            set => _squares = value;
        }
        
        static Dictionary<KeyTuple<Texture2D, Material, Vector3>, Material> materials = new Dictionary<KeyTuple<Texture2D, Material, Vector3>, Material>();

        public UnityAction OnMeshGenerated;
        
        /// <summary>
        /// Reused across generations and cleared at the start of each triangle pass.
        /// </summary>
        List<int> _triangles = new List<int>();

        /// <summary>
        /// Texture-space bounds of the sprite, the range that vertex positions are interpolated
        /// onto.
        /// </summary>
        float _minXUV;
        float _maxXUV;
        float _minYUV;
        float _maxYUV;
        
        /// <summary>
        /// Vertex-space bounds of the sprite; GenerateMesh scales the x pair by SQRT_TWO when
        /// rotate is on, SetDefault does not.
        /// </summary>
        float _minXvert;
        float _maxXvert;
        float _minYvert;
        float _maxYvert;

        public bool editing = true;

        private MeshCollider _meshCollider;
        private MeshFilter _meshFilter;
        private MeshRenderer _meshRenderer;

        /// <summary>
        /// Values from the last generation; Update compares against them so it rebuilds only on a
        /// change.
        /// </summary>
        Sprite _prevSprite;
        bool _prevFlip;

        private Vector3[] vertices;
        private Vector3[] normals;
        
        /// <summary>
        /// Caches components (the collider may be absent and is null-checked later), records the
        /// starting sprite and flip so Update does not rebuild at once, and builds the first mesh.
        /// </summary>
        void Start()
        {
            _meshCollider = GetComponent<MeshCollider>();
            _meshFilter = GetComponent<MeshFilter>();
            _meshRenderer = GetComponent<MeshRenderer>();
            _prevSprite = sprite;
            _prevFlip = flip;
            GenerateMesh();

            if (!animated)
            {
                // An Animator here or on a parent counts as animated, which keeps Update running
                // so sprite changes are caught.
                if (GetComponent<Animator>() || GetComponentInParent<Animator>())
                {
                    animated = true;
                }
            }
            
            if (!animated)
            {
                enabled = false;
            }
        }
        
        bool firstPassComplete;
        private Material prevMaterial;

        void Update()
        {
            if (Player.Instance)
            {
                // Beyond 40 units from the player's graphics transform nothing is checked, so a
                // change made while far away is applied once the player comes within range.
                if ((transform.position - Player.Instance.Graphics.position).magnitude > 40)
                {
                    return;
                }
            }
            
            // With no sprite the renderer is hidden; it is shown again on the first frame a sprite
            // is present.
            if (!sprite)
            {
                _meshRenderer.enabled = false;
                return;
            }
            
            _meshRenderer.enabled = true;
            if (_prevSprite != sprite || _prevFlip != flip)
            {
                GenerateMesh();
                _prevSprite = sprite;
                _prevFlip = flip;
            }
        }

        /// <summary>
        /// Rebuilds material, vertices, normals, triangles and UVs from _squares and the current
        /// sprite, then swaps in a new Mesh. A missing filter or renderer returns early and leaves
        /// the old mesh; a missing sprite also hides the renderer.
        /// </summary>
        [Button]
        public void GenerateMesh()
        {
            // In edit mode Start has not run, so the components are fetched here.
            if (!Application.isPlaying)
            {
                _meshFilter = GetComponent<MeshFilter>();
                _meshRenderer = GetComponent<MeshRenderer>();
            }
            
            if (!_meshFilter || !_meshRenderer) return;

            if (!sprite)
            {
                _meshRenderer.enabled = false;
                return;
            }

            // Outside play mode this forces a new material on every call.
            if (!Application.isPlaying)
            {
                firstPassComplete = false;
            }

            // A new material copy is made on the first play-mode build, when the assigned
            // material's shader differs from the renderer's, or when another material asset is
            // assigned; otherwise only the texture is swapped.
            if (!firstPassComplete || _meshRenderer.material.shader != shader.shader || prevMaterial != shader)
            {
                if (Application.isPlaying)
                {
                    // Destroy is only called in play mode, removing the previous material instance
                    // before the new one replaces it.
                    Destroy(_meshRenderer.sharedMaterial);
                }
                _meshRenderer.material = new Material(shader)
                {
                    mainTexture = sprite.texture,
                };
                prevMaterial = shader;
                firstPassComplete = false;
            }
            else
            {
                _meshRenderer.material.mainTexture = sprite.texture;
            }
            
            
            // Bounds are read by index: entry 0 for the left edge, entry 1 for the right and top
            // edges, entry 2 for the bottom edge.
            _minXUV = sprite.uv[0].x;
            _maxXUV = sprite.uv[1].x;
            _minYUV = sprite.uv[2].y;
            _maxYUV = sprite.uv[1].y;
            
            _minXvert = sprite.vertices[0].x * (rotate ? Constants.SQRT_TWO : 1);
            _maxXvert = sprite.vertices[1].x * (rotate ? Constants.SQRT_TWO : 1);
            _minYvert = sprite.vertices[2].y;
            _maxYvert = sprite.vertices[1].y;
            
            // Four vertices per square in BotLeft, BotRight, TopRight, TopLeft order; the triangle
            // and UV loops depend on this layout.
            vertices = new Vector3[_squares.Count * 4];

            for(var squareIdx = 0; squareIdx < _squares.Count; squareIdx++)
            {
                // x' = x/24 (times SQRT_TWO if rotate), y' = y/24 times SQRT_TWO (times 1 if
                // rotate) minus z/24/SQRT_TWO, z' = -z/24/SQRT_TWO. Without rotate, a corner (48,
                // 24, 24) becomes (2, SQRT_TWO - 1/SQRT_TWO, -1/SQRT_TWO).
                vertices[squareIdx * 4 + 0] = new Vector3(_squares[squareIdx].BotLeft.x / 24 * (rotate ? Constants.SQRT_TWO : 1), (_squares[squareIdx].BotLeft.y / 24 * (rotate ? 1f : Constants.SQRT_TWO) - _squares[squareIdx].BotLeft.z / 24 / Constants.SQRT_TWO), -_squares[squareIdx].BotLeft.z / 24 / Constants.SQRT_TWO);
                    vertices[squareIdx * 4 + 1] = new Vector3(_squares[squareIdx].BotRight.x / 24 * (rotate ? Constants.SQRT_TWO : 1), (_squares[squareIdx].BotRight.y / 24 * (rotate ? 1f : Constants.SQRT_TWO) - _squares[squareIdx].BotRight.z / 24 / Constants.SQRT_TWO), -_squares[squareIdx].BotRight.z / 24 / Constants.SQRT_TWO);
                    vertices[squareIdx * 4 + 2] = new Vector3(_squares[squareIdx].TopRight.x / 24 * (rotate ? Constants.SQRT_TWO : 1), (_squares[squareIdx].TopRight.y / 24 * (rotate ? 1f : Constants.SQRT_TWO) - _squares[squareIdx].TopRight.z / 24 / Constants.SQRT_TWO), -_squares[squareIdx].TopRight.z / 24 / Constants.SQRT_TWO);
                    vertices[squareIdx * 4 + 3] = new Vector3(_squares[squareIdx].TopLeft.x / 24 * (rotate ? Constants.SQRT_TWO : 1), (_squares[squareIdx].TopLeft.y / 24 * (rotate ? 1f : Constants.SQRT_TWO) - _squares[squareIdx].TopLeft.z / 24 / Constants.SQRT_TWO), -_squares[squareIdx].TopLeft.z / 24 / Constants.SQRT_TWO);
            }
            
            // Every vertex gets the same normal, (0, -1, -1).
            normals = new Vector3[_squares.Count * 4];
            for(var squareIdx = 0; squareIdx < _squares.Count; squareIdx++)
            {
                normals[squareIdx * 4 + 0] = new Vector3(0, -1, -1);
                normals[squareIdx * 4 + 1] = new Vector3(0, -1, -1);
                normals[squareIdx * 4 + 2] = new Vector3(0, -1, -1);
                normals[squareIdx * 4 + 3] = new Vector3(0, -1, -1);
            }
            
            _triangles.Clear();

            // Two triangles per quad, TopRight-BotRight-BotLeft and TopRight-BotLeft-TopLeft; both
            // run clockwise when viewed looking along +z, which Unity renders as the front face.
            for(var squareIdx = 0; squareIdx < _squares.Count; squareIdx++)
            {
                _triangles.Add(squareIdx * 4 + 2);
                _triangles.Add(squareIdx * 4 + 1);
                _triangles.Add(squareIdx * 4);
                _triangles.Add(squareIdx * 4 + 2);
                _triangles.Add(squareIdx * 4);
                _triangles.Add(squareIdx * 4 + 3);
            }

            Vector2[] uvs = new Vector2[_squares.Count * 4];

            // u maps the projected x through the sprite's x vertex range onto its u range; v maps
            // the unprojected y/24, ignoring z, onto the v range. With x bounds -0.5..0.5 and u
            // bounds 0.25..0.75, a vertex at x' 0 gets u 0.5. LerpUnclamped lets corners beyond
            // the sprite bounds sample outside its rectangle.
            for (var squareIdx = 0; squareIdx < _squares.Count; squareIdx++) 
            {
                if (!flip)
                {
                    uvs[squareIdx * 4 + 0] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV, (vertices[squareIdx * 4 + 0].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].BotLeft.y / 24 - _minYvert) / (_maxYvert - _minYvert)));

                    uvs[squareIdx * 4 + 1] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV,
                            (vertices[squareIdx * 4 + 1].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].BotRight.y / 24 - _minYvert) / (_maxYvert - _minYvert)));

                    uvs[squareIdx * 4 + 2] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV,
                            (vertices[squareIdx * 4 + 2].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].TopRight.y / 24 - _minYvert) / (_maxYvert - _minYvert)));

                    uvs[squareIdx * 4 + 3] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV,
                            (vertices[squareIdx * 4 + 3].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].TopLeft.y / 24 - _minYvert) / (_maxYvert - _minYvert)));
                }
                else
                {
                    // Flip mirrors each quad horizontally: vertex 1 takes the UV computed from
                    // vertex 0 and vertex 0 the one from vertex 1, and the same swap is made
                    // between 2 and 3.
                    uvs[squareIdx * 4 + 1] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV, (vertices[squareIdx * 4 + 0].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].BotLeft.y / 24 - _minYvert) / (_maxYvert - _minYvert)));

                    uvs[squareIdx * 4] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV,
                            (vertices[squareIdx * 4 + 1].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].BotRight.y / 24 - _minYvert) / (_maxYvert - _minYvert)));

                    uvs[squareIdx * 4 + 3] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV,
                            (vertices[squareIdx * 4 + 2].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].TopRight.y / 24 - _minYvert) / (_maxYvert - _minYvert)));

                    uvs[squareIdx * 4 + 2] = new Vector2(
                        Mathf.LerpUnclamped(_minXUV, _maxXUV,
                            (vertices[squareIdx * 4 + 3].x - _minXvert) / (_maxXvert - _minXvert)),
                        Mathf.LerpUnclamped(_minYUV, _maxYUV,
                            (_squares[squareIdx].TopLeft.y / 24 - _minYvert) / (_maxYvert - _minYvert)));
                }
            }

            if (Application.isPlaying)
            {
                // The previous mesh is destroyed in play mode before its replacement is assigned.
                Destroy(_meshFilter.sharedMesh);
            }
            
            if (!firstPassComplete || !Application.isPlaying)
            {
                _meshFilter.mesh = new Mesh
                {
                    vertices = vertices, triangles = _triangles.ToArray(), uv = uvs,
                    normals = normals
                };

                if (_meshCollider)
                {
                    // The collider gets the mesh just assigned, so collisions follow the visible
                    // shape.
                    _meshCollider.sharedMesh = _meshFilter.sharedMesh;
                }
            }
            else
            {
                _meshFilter.mesh = new Mesh
                {
                    vertices = vertices, triangles = _triangles.ToArray(), uv = uvs,
                    normals = normals
                };
                if (_meshCollider)
                {
                    _meshCollider.sharedMesh = _meshFilter.sharedMesh;
                }
            }
            
            editing = true;
            // Listeners run only after the new mesh and collider are in place.
            OnMeshGenerated?.Invoke();
            
            // The flag becomes true only in play mode, after a full build, so later calls can
            // reuse the material.
            if (Application.isPlaying)
            {
                firstPassComplete = true;
            }
        }


        /// <summary>
        /// Replaces all squares with one quad spanning the sprite's bounds, z equal to y on each
        /// corner, then regenerates. Bounds here skip the rotate factor; with no sprite the earlier
        /// cached bounds are reused and GenerateMesh then hides the renderer.
        /// </summary>
        [Button]
        public void SetDefault()
        {
            if (sprite)
            {
                _minXUV = sprite.uv[0].x;
                _maxXUV = sprite.uv[1].x;
                _minYUV = sprite.uv[2].y;
                _maxYUV = sprite.uv[1].y;

                _minXvert = sprite.vertices[0].x;
                _maxXvert = sprite.vertices[1].x;
                _minYvert = sprite.vertices[2].y;
                _maxYvert = sprite.vertices[1].y;
            }

            _squares = new List<Square>()
            {
                new Square()
                {
                    BotLeft = new Vector3(_minXvert * 24, _minYvert * 24, _minYvert * 24),
                    BotRight = new Vector3(_maxXvert * 24, _minYvert * 24, _minYvert * 24),
                    TopRight = new Vector3(_maxXvert * 24, _maxYvert * 24, _maxYvert * 24),
                    TopLeft = new Vector3(_minXvert * 24, _maxYvert * 24, _maxYvert * 24)
                }
            };
            
            GenerateMesh();
        }

        /// <summary>
        /// Shifts every corner of every square by whole square units, with z defaulting to 12.
        /// Squares are reference objects, so the loop edits them in place; Offset(0, 24) raises
        /// each corner's y by 1 before projection scaling.
        /// </summary>
        [Button]
        public void Offset(int x, int y, int z = 12)
        {
            Vector3Int offset = new Vector3Int(x, y, z);
            foreach (var square in _squares)
            {
                square.BotLeft += offset;
                square.BotRight += offset;
                square.TopLeft += offset;
                square.TopRight += offset;
            }
            GenerateMesh();
        }
        
        /// <summary>
        /// Replaces the squares with two quads split at height y in square units: a lower one whose
        /// z follows its y as in SetDefault, and an upper one whose z stays at y on all four
        /// corners. Uses the bounds cached by the last GenerateMesh or SetDefault.
        /// </summary>
        [Button]
        public void Table(int y)
        {
            _squares.Clear();
            _squares.Add(
                new Square()
                {
                    BotLeft = new Vector3(_minXvert * 24, _minYvert * 24, _minYvert * 24),
                    BotRight = new Vector3(_maxXvert * 24, _minYvert * 24, _minYvert * 24),
                    TopRight = new Vector3(_maxXvert * 24, y, y),
                    TopLeft = new Vector3(_minXvert * 24, y, y)
                });
            _squares.Add(
                new Square()
                {
                    BotLeft = new Vector3(_minXvert * 24, y, y),
                    BotRight = new Vector3(_maxXvert * 24, y, y),
                    TopRight = new Vector3(_maxXvert * 24, _maxYvert * 24, y),
                    TopLeft = new Vector3(_minXvert * 24, _maxYvert * 24, y)
                });
            GenerateMesh();
        }

        /// <summary>
        /// Appends, for each existing square, a quad from its top edge up to MaxY that keeps the
        /// top corners' z. The list is copied first because adding to a List while enumerating it
        /// throws; the mesh is not regenerated here.
        /// </summary>
        [Button]
        public void Flatten(bool setEditting)
        {
            foreach (var square in _squares.ToArray())
            {
                _squares.Add(
                    new Square()
                    {
                        BotLeft = square.TopLeft,
                        BotRight = square.TopRight,
                        TopRight = new Vector3(square.TopRight.x, MaxY, square.TopRight.z),
                        TopLeft = new Vector3(square.TopLeft.x, MaxY, square.TopLeft.z),
                    });
                _squares[^1].GenerateRandomColor();
                // New squares start with editing false, so this flag is what brings them into the
                // gizmo outline.
                if (setEditting)
                {
                    _squares[^1].editing = true;
                }
            }
        }


        void AddNewSquare()
        {
        }
        
        public static Square EditingSquare { get; set; }

        /// <summary>
        /// Clears every editing flag, so OnDrawGizmos outlines nothing until a square's Edit button
        /// is pressed again.
        /// </summary>
        [Button]
        public void ResetEditing()
        {
            foreach (var square in _squares)
            {
                square.editing = false;
            }
        }

        /// <summary>
        /// Outlines each square being edited in its own color, projecting corners with
        /// VertexFromPoint and then moving them into world space.
        /// </summary>
        private void OnDrawGizmos()
        {
            foreach (var square in _squares)
            {
                if (square.editing)
                {
                    Debug.DrawLine( transform.TransformPoint((VertexFromPoint( square.BotLeft))), transform.TransformPoint((VertexFromPoint(square.BotRight))), square.color );
                    Debug.DrawLine( transform.TransformPoint((VertexFromPoint( square.BotRight))), transform.TransformPoint((VertexFromPoint(square.TopRight))), square.color );
                    Debug.DrawLine( transform.TransformPoint((VertexFromPoint( square.TopRight))), transform.TransformPoint((VertexFromPoint(square.TopLeft))), square.color );
                    Debug.DrawLine( transform.TransformPoint((VertexFromPoint( square.TopLeft))), transform.TransformPoint((VertexFromPoint(square.BotLeft))), square.color );
                }
                else
                {
                    square.editing = false;
                }
            }
        }

        /// <summary>
        /// Applies the non-rotated projection from GenerateMesh; rotate is not read here.
        /// </summary>
        private Vector3 VertexFromPoint(Vector3 point)
        {
            return new Vector3(point.x / 24, point.y / 24 * Constants.SQRT_TWO - point.z / 24 / Constants.SQRT_TWO, -point.z / 24 / Constants.SQRT_TWO);
        }
    }
    
    /// <summary>
    /// Four corners of one quad in square units, plus an editing flag and outline color used by the
    /// inspector and gizmos.
    /// </summary>
    [Serializable]
    public class Square
    {
        [Space, HorizontalGroup("Bottom", Order = 3, LabelWidth = 60)]
        public Vector3 BotLeft;
        [Space, HorizontalGroup("Bottom", Order = 4, LabelWidth = 60)]
        public Vector3 BotRight;
        [Space, HorizontalGroup("Top", Order = 0, LabelWidth = 60)]
        public Vector3 TopLeft;
        [Space, HorizontalGroup("Top", Order = 2, LabelWidth = 60)]
        public Vector3 TopRight;
        
        [HideInInspector]
        public bool editing;
        
        [HideInInspector]
        public Color color;

        /// <summary>
        /// editing is set true and Edit then toggles it, so every new Square ends up with editing
        /// false.
        /// </summary>
        public Square()
        {
            editing = true;
            Edit();
        }

        [PropertySpace]
        [GUIColor(nameof(GetColor)), Button(buttonSize: ButtonSizes.Medium), HorizontalGroup("Buttons", Order = 10, MarginLeft = 60, MarginRight = 60)]
        void Edit()
        {
            this.editing = !this.editing;
        }
        
        [PropertySpace]
        [Button(buttonSize: ButtonSizes.Medium), HorizontalGroup("Buttons", Order = 11, MarginLeft = 60, MarginRight = 60)]
        public void GenerateRandomColor()
        {
            // Any hue, with saturation and value each between 0.65 and 1, fully opaque.
            color = UnityEngine.Random.ColorHSV(0f, 1f, 0.65f, 1f, 0.65f, 1f, 1f, 1f);
        }
        
        /// <summary>
        /// Tints the Edit button: white when not editing, otherwise the square's outline color.
        /// </summary>
        Color GetColor()
        {
            if (!editing)
            {
                return Color.white;
            }
            return color;
        }
    }
}
