/*
 * Runs a choppable tree through two health stages: a standing tree, then a stump. Hit reduces
 * _currentHealth, applies profession multipliers for the local player, and updates the health
 * slider. At zero or below it calls Die, which first topples the tree and resets health to
 * stumpHealth; a second Die fades the stump and deletes the decoration. Drops, experience and
 * forageable pickups are granted only when the hit came from the local player. TreeSaveData
 * (fallen, mushroom, cobweb) is read from decoration meta in SetMeta, rerolled overnight in
 * UpdateMetaOvernight, and sent back out through SaveMeta and SendNewMeta when the player picks a
 * mushroom.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core.Enums;
using QFSW.QC;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class Tree : Decoration, IInteractable
    {
        [Header("Tree Settings")]
        public float treeHealth;
        public float stumpHealth;

        [SerializeField] protected float exp = 5;
        [SerializeField] protected ItemData _itemData;
        [SerializeField] protected Sprite _fallenTreeGraphic;
        [SerializeField] protected GameObject _stump;
        [SerializeField] protected GameObject _decals;
        [SerializeField] protected GameObject _shadow;
        [SerializeField] protected GameObject _mushroom;
        [SerializeField] protected GameObject _cobweb;
        [SerializeField] protected bool nelvariTree;
        [SerializeField] protected AnimationCurve _fallCurve;
        [SerializeField] protected Vector2Int _dropAmounts = new Vector2Int(4, 6);
        [SerializeField] protected ParticleSystem _treeHitParticle;
        [SerializeField] protected ParticleSystem _barkParticles;

        [SerializeField] private AudioClip[] _woodHitSounds;

        /// <summary>
        /// Persistent state for the tree. Grow, Fall, Die and Interact modify it, and SaveMeta
        /// serializes it into meta.
        /// </summary>
        public TreeSaveData data;
        private Slider _healthSlider;
        public bool Dying { get => _dying; }

        /// <summary>
        /// Set only by the second (stump) Die; Hit then returns 0 and the axe stops targeting this
        /// tree.
        /// </summary>
        protected bool _dying;
        /// <summary>
        /// Measured against treeHealth while standing and against stumpHealth once fallen.
        /// </summary>
        protected float _currentHealth;

        /// <summary>
        /// Pending call that hides the health slider 12 s after the last hit; each new hit kills it
        /// and schedules a fresh one.
        /// </summary>
        protected Tween healTween;
        
        protected override void Awake()
        {
            base.Awake();
            _stump?.SetActive(false);
            // Gives the mesh generator the fractional fifth of the world position on each axis: x
            // = 12.4 gives (int)62 % 5 = 2.
            Graphics.GetComponent<MeshGenerator>().position = new Vector3((int) (transform.position.x * 5) % 5,
                (int) (transform.position.y * 5) % 5, transform.position.z);
            _currentHealth = treeHealth;
            _healthSlider = GetComponentInChildren<Slider>();
            _healthSlider.value = 1;
            _healthSlider.gameObject.SetActive(false);
            _mushroom.SetActive(false);
            _cobweb.SetActive(false);
            // Default state until SetMeta or a deserialize replaces it.
            data = new TreeSaveData {fallen = false};
        }
        
        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);
            // When the stored meta can't be read, the tree is treated as standing, and a mushroom
            // (4%) or cobweb (2%) may be rolled in.
            if (!DeserializeMeta<TreeSaveData>(decorationData.meta, out data))
            {
                data.fallen = false;
                data.mushroom = data.mushroom || Utilities.Chance(0.04f);
                data.cobweb = data.cobweb || Utilities.Chance(0.02f);
            }

            // Applies the saved state visually; Fall also clears forageables, so a fallen tree
            // shows none.
            if (data.fallen)
            {
                Fall();
            }
            else
            {
                Grow();
            }

            SetupForageables();
        }

        public override void SaveMeta()
        {
            meta = ZeroFormatter.ZeroFormatterSerializer.Serialize<TreeSaveData>(data);
        }

        public override void UpdateMetaOvernight(ref DecorationPositionData decorationData)
        {
            if (!DeserializeMeta<TreeSaveData>(decorationData.meta, out data))
            {
                data.fallen = false;
                data.mushroom = data.mushroom || Utilities.Chance(0.04f);
                data.cobweb = data.cobweb || Utilities.Chance(0.02f);
            }

            // notFarm is true only when the scene is known and isn't a Farm map; an unknown scene
            // counts as a farm here.
            var notFarm = SceneSettingsManager.Instance.sceneDictionary.TryGetValue((int) decorationData.sceneID, out var settings)
                    && settings.mapType != MapType.Farm;
            // On farms, a fallen tree has a 50% chance each night to regrow; elsewhere, stumps
            // stay fallen.
            if (data.fallen && !notFarm)
            {
                data.fallen = Utilities.Chance(0.5f);
            }
            // Standing trees may gain forageables overnight, more often off the farm (3.5% vs 1.1%
            // for mushrooms, 2.75% vs 1.5% for cobwebs). Flags already set stay set.
            if(!data.fallen)
            {
                data.mushroom = data.mushroom || Utilities.Chance(notFarm ? 0.035f : 0.011f);
                data.cobweb = data.cobweb || Utilities.Chance(notFarm ? 0.0275f : 0.015f);
            }

            decorationData.meta = ZeroFormatter.ZeroFormatterSerializer.Serialize<TreeSaveData>(data);
        }

        public override void SendNewMeta(byte[] newMeta)
        {
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }

        public override void ReceiveNewMeta(byte[] newMeta)
        {
            // Unreadable incoming meta clears both forageables rather than keeping the old flags.
            if (!DeserializeMeta<TreeSaveData>(newMeta, out data))
            {
                data.cobweb = false;
                data.mushroom = false;
            }

            // Reserializes so the local meta matches the data just received.
            SaveMeta();
            SetupForageables();
        }

        public float Hit(float damage, Vector3 position, bool crit, bool hitFromLocalPlayer = true)
        {
            // A dying stump ignores further hits and reports 0 damage to the caller.
            if(_dying) return 0;
            healTween?.Kill();
            // Profession bonuses use the local save, so they apply only to local hits. A standing
            // tree gets ×1.2; a stump can get ×1.5 twice, so 1 damage becomes 2.25.
            if (hitFromLocalPlayer)
            {
                if (!data.fallen && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging1b"))
                    damage *= 1.2f;
                if (data.fallen && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging2b"))
                    damage *= 1.5f;
                if (data.fallen && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging8b"))
                    damage *= 1.5f;
            }
            _currentHealth -= damage;
            AudioManager.Instance.PlayOneShot(_woodHitSounds[Random.Range(0, _woodHitSounds.Length)], transform.position, 0.25f, 0.05f, 0.85f, 1.25f);
            // Remote hits show damage capped by the already-reduced health, while local hits show
            // the full amount.
            if (!hitFromLocalPlayer)
                FloatingTextManager.Instance.SpawnFloatingDamageText((int)Mathf.Min(damage, _currentHealth), HitPosition + new Vector3(0, Constants.SQRT_TWO, -Constants.SQRT_TWO), DamageType.Player, crit);
            else 
                FloatingTextManager.Instance.SpawnFloatingDamageText((int)damage, HitPosition + new Vector3(0, Constants.SQRT_TWO, -Constants.SQRT_TWO), DamageType.Player, crit);
            _healthSlider.gameObject.SetActive(true);
            // The slider fraction uses the maximum for the current stage, so it refills after the
            // tree falls and health resets to stumpHealth.
            _healthSlider.DOValue(Mathf.Clamp(_currentHealth / (data.fallen ? stumpHealth : treeHealth), 0, 1), 0.125f);
            if (data.fallen)
            {
                ParticleManager.Instance.InstantiateParticle(_barkParticles, transform.position + new Vector3(0.5f, 0.6f, -0.7f));
                if (_currentHealth <= 0)
                {
                    Die(1.25f, position, hitFromLocalPlayer);
                }
                else
                {
                    // The squash uses From(), so the stump starts at 1.1 × 0.9 and bounces back to
                    // its normal scale.
                    _stump.transform.DOScale(new Vector3(1.1f, 0.9f, 1), 0.35f).From().SetEase(Ease.OutBounce);
                    healTween = DOVirtual.DelayedCall(12, () =>
                    {
                        if (_healthSlider) _healthSlider.gameObject.SetActive(false);
                    });
                }
            }
            else
            {
                ParticleManager.Instance.InstantiateParticle(_treeHitParticle, transform.position + new Vector3(0.5f, 2.5f, -2.5f));
                ParticleManager.Instance.InstantiateParticle(_barkParticles, transform.position + new Vector3(0.5f, 0.6f, -0.7f));
                if (_currentHealth <= 0)
                {
                    Die(2f, position, hitFromLocalPlayer);
                }
                else
                {
                    graphics.DOScale(new Vector3(1.1f, 0.9f, 1), 0.35f).From().SetEase(Ease.OutBounce);
                    healTween = DOVirtual.DelayedCall(12, () =>
                    {
                        if (_healthSlider) _healthSlider.gameObject.SetActive(false);
                    });
                }
            }

            return damage;
        }

        /// <summary>
        /// Handles both stages, chosen by data.fallen. On a standing tree it plays the fall,
        /// schedules TreeFall and the drops, and sets health to stumpHealth. On a fallen tree it
        /// starts fading and destroying the object.
        /// </summary>
        public void Die(float duration, Vector3 position, bool hitFromLocalPlayer = true)
        {
            _healthSlider.gameObject.SetActive(false);
            if (!data.fallen)
            {
                data.fallen = true;
                // Detaching the stump keeps it in place while the graphics rotate and move away.
                _stump.transform.SetParent(null);
                _stump.SetActive(true);
                // Sign of the hitter's x relative to the tree's centre, taken as 0.5 units right
                // of its origin. +1 means the hit came from the right, so the tree rotates +90°
                // and drops land 3 units to the left, away from the hitter.
                var direction = Mathf.Sign((position - transform.position - new Vector3(0.5f, 0)).x);
                graphics.DOKill();
                graphics.transform.localScale = new Vector3(1, Constants.ONE_OVER_SQRT_TWO, 1);
                graphics.DOScale(new Vector3(1.1f, Constants.ONE_OVER_SQRT_TWO * 0.9f, 1), 0.35f).From().SetEase(Ease.OutBounce);
                // Flattening the top corners of every square lays the mesh flat for the fallen
                // sprite.
                foreach (var square in Graphics.GetComponent<MeshGenerator>().Squares)
                {
                    square.TopRight.z = 0;
                    square.TopLeft.z = 0;
                }

                Graphics.GetComponent<MeshGenerator>().sprite = _fallenTreeGraphic;
                graphics.transform.eulerAngles = new Vector3(-45, 0, 0);
                graphics.transform.DORotate(new Vector3(-45, 0, direction == 1 ? 90 : -90), duration).SetEase(_fallCurve);
                graphics.transform.DOLocalMoveY(-0.5f, duration).SetEase(_fallCurve);
                graphics.transform.DOLocalMoveZ(-1, duration).SetEase(_fallCurve);
                Color treeColor = Renderer.material.GetColor("_Color");
                // The fade eases in exponentially, so the trunk stays visible for most of the fall
                // and vanishes at the end.
                DOTween.ToAlpha(() => treeColor, x => Renderer.material.SetColor("_Color", x), 0f, duration)
                    .SetEase(Ease.InExpo);

                // Only the local hitter spawns forageable pickups, drops and experience; a remote
                // fall just clears the flags and hides the graphics.
                if (hitFromLocalPlayer)
                {
                    if (data != null)
                    {
                        // Spawns item 3001, the same id Interact gives when a mushroom is picked.
                        if (data.mushroom)
                            Pickup.Spawn(Position.x / 6f, Position.y / 6f * Constants.SQRT_TWO, transform.position.z, 3001);
                        if (data.cobweb)
                            Pickup.Spawn(Position.x / 6f, Position.y / 6f * Constants.SQRT_TWO, transform.position.z, 2005);
                        data.cobweb = false;
                        data.mushroom = false;
                        SetupForageables();
                    }
                    // Drops spawn 0.2 s before the fall ends. SpawnDrops also hides the trunk
                    // graphics.
                    DOVirtual.DelayedCall(duration - 0.2f,
                        () => SpawnDrops((Position / 6) + (direction == 1 ? new Vector3(-3, 0) : new Vector3(3, 0)),
                            Player.Instance.WoodcuttingSkill, false));
                    Player.Instance.AddEXP(ProfessionType.Exploration, exp);
                }
                else
                {
                    if (data != null)
                    {
                        data.cobweb = false;
                        data.mushroom = false;
                        SetupForageables();
                    }
                    DOVirtual.DelayedCall(duration - 0.2f,
                        () => { graphics.gameObject.SetActive(false); });
                }

                // TreeFall hides the renderer and confirms fallen once the animation completes.
                DOVirtual.DelayedCall(duration, TreeFall);
                // Health resets for the stump stage, which the next Die call reaches through the
                // else branch.
                _currentHealth = stumpHealth;
            }
            else
            {
                // Turning off the colliders stops further interaction while the decals fade.
                _dying = true;
                foreach (var col in GetComponents<Collider2D>())
                {
                    col.enabled = false;
                }

                var renders = _decals.GetComponentsInChildren<Renderer>();
                foreach (Renderer rend in renders)
                {
                    Color treeColor = rend.material.GetColor("_Color");
                    // Each decal's mesh is rebuilt with a fade material before its alpha is
                    // tweened, with both _Color and _Albedo tweened to zero.
                    rend.GetComponent<MeshGenerator>().shader = Resources.Load<Material>("Materials/MainMaterial_Fade");
                    rend.GetComponent<MeshGenerator>().GenerateMesh();
                    rend.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    DOTween.ToAlpha(() => treeColor, x => rend.material.SetColor("_Color", x), 0f, duration)
                        .SetEase(Ease.Linear);
                    DOTween.ToAlpha(() => treeColor, x => rend.material.SetColor("_Albedo", x), 0f, duration)
                        .SetEase(Ease.Linear);
                }
                // After the fade, DestroyTree removes the decoration from the grid and destroys
                // the object; the stump and shadow go immediately.
                DOVirtual.DelayedCall(duration, DestroyTree);
                Destroy(_stump);
                Destroy(_shadow);
                if (hitFromLocalPlayer)
                {
                    Player.Instance.AddEXP(ProfessionType.Exploration, exp);
                    // Stump drops land at the tree's own position with no sideways offset.
                    SpawnDrops(Position / 6, Player.Instance.WoodcuttingSkill, true);
                }
            }
        }

        /// <summary>
        /// Called by the delayed call scheduled in Die once the fall animation finishes.
        /// </summary>
        protected void TreeFall()
        {
            Renderer.enabled = false;
            data.fallen = true;
        }

        public void DestroyTree()
        {
            // Removes the tree from the active scene's grid before destroying the object.
            GameManager.Instance.DeleteObjectSubTile(Position, size, (int) ScenePortalManager.ActiveSceneIndex, false);
            Destroy(gameObject);
        }

        /// <summary>
        /// fallPosition is in world units. The drop count is a random float, and the loop rounds it
        /// up: with _dropAmounts (4, 6) and skill 20, the range is 6 to 10, so a roll of 7.3 spawns
        /// 8 pickups. A stump roll of 7.3 becomes 5.3 and spawns 6.
        /// </summary>
        protected void SpawnDrops(Vector3 fallPosition, float woodCuttingSkill, bool stumpDrop)
        {
            graphics.gameObject.SetActive(false);
            var bonus = 0f;
            // The Foraging3b bonus of +2 applies only to standing-tree drops; Foraging4b grants 8
            // mana on both drops.
            if (!stumpDrop && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging3b"))
                bonus += 2f;
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging4b"))
                Player.Instance.AddMana(8);
            var dropAmount = Random.Range(_dropAmounts.x + woodCuttingSkill / 10,
                                 _dropAmounts.y + woodCuttingSkill / 5) + bonus;

            if (stumpDrop) dropAmount -= 2;
            for (int i = 0; i < dropAmount; i++)
            {
                var offset = new Vector2(Random.Range(-2f, 2f), Random.Range(-0.3f, 0.3f));
                // Pickups scatter ±2 units horizontally and ±0.3 vertically; the y value is scaled
                // by √2 into the view's skewed space.
                Pickup.Spawn(fallPosition.x + offset.x, (fallPosition.y + offset.y) * Constants.SQRT_TWO,
                    transform.position.z, _itemData.id, 1);
            }

            // Flagged trees always drop 60001 a few times; other trees have a 30% chance of one.
            if (nelvariTree)
            {
                for (int i = 0; i < Random.Range(2, 5); i++)
                {
                    var offset = new Vector2(Random.Range(-2f, 2f), Random.Range(-0.3f, 0.3f));
                    Pickup.Spawn(fallPosition.x + offset.x, (fallPosition.y + offset.y) * Constants.SQRT_TWO,
                        transform.position.z, 60001, 1);
                }
            }
            else
            {
                if (Utilities.Chance(0.3f))
                    Pickup.Spawn(fallPosition.x, fallPosition.y * Constants.SQRT_TWO, transform.position.z, 60001, 1);
            }
        }

        /// <summary>
        /// Restores the standing state and full tree health without touching forageables.
        /// </summary>
        public void Grow()
        {
            _stump?.SetActive(false);
            graphics.gameObject.SetActive(true);
            data.fallen = false;
            _currentHealth = treeHealth;
        }

        /// <summary>
        /// Shows the stump, clears both forageables and sets health to stumpHealth; SetMeta and the
        /// overnight logic rely on this to keep stumps empty.
        /// </summary>
        public void Fall()
        {
            _stump?.SetActive(true);
            graphics.gameObject.SetActive(false);
            data.fallen = true;
            data.mushroom = false;
            data.cobweb = false;
            _currentHealth = stumpHealth;
        }

        /// <summary>
        /// Syncs the mushroom and cobweb objects with data; call after any change to those flags.
        /// </summary>
        public void SetupForageables()
        {
            _mushroom.SetActive(data.mushroom);
            _cobweb.SetActive(data.cobweb);
        }

        #region Interface Implementations

        /// <summary>
        /// The interaction point sits just past the right edge of the tree, raised along the view's
        /// diagonal. Interaction is offered only while a mushroom is present.
        /// </summary>
        public override InteractionInfo InteractionPoint =>
            new InteractionInfo
            {
                transform = transform,
                interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) +
                    new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
                interactionText = new List<string> {"Pick"},
                canInteract = data.mushroom,
            };

        /// <summary>
        /// Picking a mushroom gives the item, clears the flag, reserializes meta and broadcasts it
        /// so other copies of this tree update through ReceiveNewMeta.
        /// </summary>
        public void Interact(int interactType)
        {
            if (data.mushroom)
            {
                Player.Instance.Pickup(ItemDatabase.GetItemData(3001));
                data.mushroom = false;
                SaveMeta();
                SendNewMeta(meta);
            }

            SetupForageables();
        }

        public void EndInteract(int interactType)
        {
        }

        public void Target()
        {
        }

        public void UnTarget()
        {
        }

        #endregion
    }
}
