/*
 * Drives a planted crop whose visible growth stage comes from the days since planting, the
 * watering state of its farm tile and its fertilizer, all kept in a CropSaveData blob serialized
 * into the decoration's meta. SetMeta and ReceiveNewMeta unpack that blob, work out the stage the
 * elapsed days allow, and start a delayed grow animation when the crop is behind.
 * UpdateMetaOvernight edits the saved blob directly: it holds back unwatered crops, waters tiles
 * for water fertilizers, and broadcasts the result. Water and Fertilize change the data,
 * reserialize it with SaveMeta and broadcast it with SendNewMeta. ReceiveDamage harvests a fully
 * grown crop hit by a scythe; DropSeeds returns the seed instead.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using ZeroFormatter;

namespace Wish {
    public class Crop : Decoration, IDamageReceiver {
        [Header("Crop Settings")]
        [SerializeField] MeshGenerator _growthStage = null;
        [SerializeField] GameObject _shadow = null;
        [SerializeField] SeedData _seedItem = null;
        [SerializeField] ItemData _cropItem = null;  // for harvesting

        /// <summary>
        /// Particle object created in Awake; its active state is what Fertilized reports, so it
        /// must exist before SetMeta or Fertilize run.
        /// </summary>
        GameObject _fertilized = null;

        int _stage;  // calculated on SetMeta, does not care about actual stage
        protected bool _swaying = false;
        protected CropSaveData data = null;
        protected Tween growTween = null;
        
        /// <summary>
        /// Raised with the seed's id when a newly placed crop finds its tile already watered.
        /// </summary>
        public static UnityAction<int> onCropWatered = null;

        /// <summary>
        /// The last entry of cropStages is the harvestable stage, e.g. with 4 stages a saved stage
        /// of 3 or more counts as grown.
        /// </summary>
        protected bool FullyGrown => data.stage >= _seedItem.cropStages.Length - 1;
        protected bool Fertilized => _fertilized.activeInHierarchy;

        // called right after being placed
        public override void SetMeta(DecorationPositionData decorationData) {
            bool grow = true;

            // Farm tiles are 6 position units wide, so Position / 6 gives the tile to query for
            // watering.
            if (!Decoration.DeserializeMeta(decorationData.meta, out data)) {  // first time
                data.dayPlanted = DayCycle.Day;
                data.stage = 0;
                bool wasWatered = data.watered;
                data.watered = GameSave.Instance.GetFarmingInfo(new Vector2Int(Position.x / 6, Position.y / 6), 
                    decorationData.sceneID) == FarmingTileInfo.Watered;

                if (!wasWatered && data.watered) onCropWatered?.Invoke(_seedItem.id);

                grow = data.watered;
            }

            // A seedling only advances if watered; crops past stage 0 catch up to their time-based
            // stage regardless, since UpdateMetaOvernight already stalls unwatered crops by moving
            // dayPlanted.
            if (data.stage == 0) grow = data.watered;

            _stage = StageFromTimePlanted();

            // Skipping this while a grow tween is pending keeps the old sprite until the tween's
            // callback swaps it.
            if (growTween == null || growTween.IsComplete()) SetCropSprite();

            // sendMeta is false so applying received meta does not broadcast it straight back out.
            Fertilize(data.fertilizerType, false);

            if (!FullyGrown && _stage > data.stage && grow) Grow(0.75f);
        }

        public override void SaveMeta() {
            data.watered = GameSave.Instance.GetFarmingInfo(new Vector2Int(Position.x / 6, Position.y / 6), (short)sceneID) == FarmingTileInfo.Watered;
            
            meta = ZeroFormatterSerializer.Serialize(data);
        }

        public override void SendNewMeta(byte[] newMeta) {
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }

        public override void ReceiveNewMeta(byte[] newMeta) {
            SetMeta(new DecorationPositionData() {
                id = id,
                meta = newMeta,
                sceneID = (short)sceneID,
                x = (ushort)Position.x,
                y = (ushort)Position.y,
                z = (sbyte)Position.z
            });
        }

        /// <summary>
        /// Works on the stored DecorationPositionData rather than the live scene, writing the new
        /// blob back through the ref parameter.
        /// </summary>
        public override void UpdateMetaOvernight(ref DecorationPositionData decorationData) {

            if (!DeserializeMeta(decorationData.meta, out data)) {  // first time
                data.dayPlanted = DayCycle.Day;
                data.stage = 0;
            }

            // no watered info saved? set based on farming info
            if (!data.watered) {
                data.watered = GameSave.Instance.GetFarmingInfo(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID) == FarmingTileInfo.Watered;
            }

            // not watered? subtract day grown and date planted accordingly (if current stage > non-watered stage)
            if (!data.watered && !_seedItem.alwaysWatered) {
                // Sets dayPlanted so the days passed equal the current stage's daysToGrow, which
                // keeps StageFromTimePlanted from reaching the next stage; a dry day therefore
                // adds no growth.
                data.dayPlanted = DayCycle.Day - _seedItem.cropStages[data.stage].daysToGrow;
            }

            // watered? update watering tiles & grow accordingly
            if (data.watered) {

                // always water 1st?
                if(_seedItem.alwaysWatered) TileManager.Instance.Water(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID);

                // chance to water tiles based on fertilizer type 
                if (data.fertilizerType == FertilizerType.Water1 && Utilities.Chance(0.6f)) TileManager.Instance.Water(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID);
                if (data.fertilizerType == FertilizerType.Water2 && Utilities.Chance(0.9999f)) TileManager.Instance.Water(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID);

                // never watered? remove the water that gets applied on placement on seed stage 
                if (_seedItem.neverWatered && GameSave.Instance.GetFarmingInfo(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID) == FarmingTileInfo.Watered) TileManager.Instance.Hoe(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID, true);
            }

            // Re-reads the tile after the waters and hoe above, so the saved flag matches the tile
            // state as the night ends.
            data.watered = GameSave.Instance.GetFarmingInfo(new Vector2Int(decorationData.x / 6, decorationData.y / 6), decorationData.sceneID) == FarmingTileInfo.Watered;

            decorationData.meta = ZeroFormatterSerializer.Serialize(data);

            SendNewMeta(decorationData.meta);
        }

        protected override void Awake() {
            base.Awake();

            MeshGenerator meshGenerator = Graphics.GetComponent<MeshGenerator>();
            // Each regeneration of the mesh passes the crop's world position to the material's
            // offset properties.
            meshGenerator.OnMeshGenerated += () => {
                graphics.GetComponent<Renderer>().material.SetFloat("_xOffset", transform.position.x);
                graphics.GetComponent<Renderer>().material.SetFloat("_yOffset", transform.position.y);
                graphics.GetComponent<Renderer>().material.SetFloat("_ZVal", transform.position.z);
            };

            // depth calculation and offset
            _growthStage.transform.position += new Vector3(0, ((-0.00001f * transform.position.x %  10) - 0.008f), ((-0.00001f * transform.position.x % 10) - 0.008f));

            // set-up fertilize stuff
            _fertilized = Instantiate(Prefabs.Instance.fertilizedParticles, transform).gameObject;
        }

        protected float TimePassedSincePlanted() {
            return DayCycle.Day - data.dayPlanted;
        }

        /// <summary>
        /// daysToGrow works as a cumulative threshold: with thresholds 2, 4, 6 for stages 1 to 3
        /// and 5 days passed, the loop counts stages 1 and 2 and stops at 6, giving stage 2. The
        /// break means a later threshold is never checked once one fails.
        /// </summary>
        protected int StageFromTimePlanted() {
            _stage = 0;

            for (int i = 0; i < _seedItem.cropStages.Length - 1; i++) {
                if (TimePassedSincePlanted() - AdjustedDaysToGrow(i) >= 0) _stage++;
                else break;
            }

            return Mathf.Clamp(_stage, 0, _seedItem.cropStages.Length - 1);
        }

        /// <summary>
        /// Reads the threshold of the stage being entered (i + 1). Fire fertilizers shorten it,
        /// rounding up: 6 days becomes ceil(4.8) = 5 with Fire1 and ceil(3.6) = 4 with Fire2. A
        /// null data leaves it unchanged.
        /// </summary>
        private int AdjustedDaysToGrow(int i) {
            int daysToGrow = _seedItem.cropStages[i + 1].daysToGrow;
            if (data != null && data.fertilizerType == FertilizerType.Fire1) daysToGrow = Mathf.CeilToInt(daysToGrow * 0.8f);
            else if (data != null && data.fertilizerType == FertilizerType.Fire2) daysToGrow = Mathf.CeilToInt(daysToGrow * .6f);
            return daysToGrow;
        }

        /// <summary>
        /// Returns whether the crop was dry before this call; growth uses a short 0.1 s delay so
        /// watering shows at once.
        /// </summary>
        public virtual bool Water() {
            bool applied = !data.watered;

            data.watered = true;

            _stage = StageFromTimePlanted();

            if (!FullyGrown && _stage > data.stage) Grow(0.1f);

            SaveMeta();
            SendNewMeta(meta);

            return applied;  // return true if crop got watered instead of already watered
        }

        /// <summary>
        /// Shows the particles and places them at the current stage's height for any type other
        /// than None.
        /// </summary>
        public void Fertilize(FertilizerType fertilizerType, bool sendMeta = true) {
            data.fertilizerType = fertilizerType;

            if (fertilizerType == FertilizerType.None) _fertilized.SetActive(false);
            else {
                _fertilized.SetActive(true);
                SetFertilizerPosition();
            }

            if (sendMeta) {
                SaveMeta();
                SendNewMeta(meta);
            }
        }

        // returns false if the crop is already fertilized with the same type OR has grown past the second stage
        public bool FertilizeFromPlayer(FertilizerType fertilizerType) {
            // Also refuses once the crop is past stage 1, so fertilizer can only be applied early.
            if (data.fertilizerType == fertilizerType || data.stage > 1) return false;  // don't farm exp if you're using the same fertilizers over and over

            Fertilize(fertilizerType, true);
            return true;
        }

        protected void SetFertilizerPosition() {
            _fertilized.transform.position = transform.position + new Vector3(0.5f, 0.5f, -(_seedItem.cropStages[_stage].height / 24f));
        }

        /// <summary>
        /// The delay is chosen from the stage before this update: a seedling uses the given time,
        /// later stages wait a random 2 to 3 seconds.
        /// </summary>
        protected void Grow(float stage1GrowTime = 0.75f) {
            _stage = StageFromTimePlanted();
            float growTime = data.stage == 0 ? stage1GrowTime : UnityEngine.Random.Range(2f, 3f);

            data.stage = _stage;

            // Killing the old tween leaves only one pending visual update, so quick successive
            // growths don't play twice.
            growTween?.Kill();
            growTween = DOVirtual.DelayedCall(growTime, () => {
                SetCropSprite();
                SetFertilizerPosition();
                transform.DOScale(new Vector3(1, 1.2f, 1), 0.4f).From().SetEase(Ease.OutBounce);
                AudioManager.Instance.PlayOneShot(Prefabs.Instance.cropPopupSound, Center, 0.25f, 0.1f, 1f);
            });
        }

        public void GrowToMax() {  // called when we need to fully grow a crop without any visual presentation
            _stage = _seedItem.cropStages.Length - 1;  // not my fave code but hey

            // The clamp holds the value at the last index, so data.stage ends at the final stage.
            _stage = Mathf.Clamp(_stage + 1, 0, _seedItem.cropStages.Length - 1);
            data.stage = _stage;
            meta = BitConverter.GetBytes(_stage);

            DOVirtual.DelayedCall(1f, () => {
                SetCropSprite();
                SetFertilizerPosition();
                transform.DOScale(new Vector3(1, 1.15f, 1), 0.4f).From().SetEase(Ease.OutBounce);
            });
        }

        /// <summary>
        /// Draws from data.stage, not _stage, so it shows the saved stage; the two top corners of
        /// the mesh are raised to the stage height in both y and z before the mesh is rebuilt.
        /// </summary>
        protected void SetCropSprite() {
            _growthStage.gameObject.SetActive(true);
            Animator animator = _growthStage.GetComponent<Animator>();
            if (animator) animator.runtimeAnimatorController = _seedItem.cropStages[data.stage].animator;
            _growthStage.sprite = _seedItem.cropStages[data.stage].sprite;
            _growthStage.transform.localPosition = new Vector3(_growthStage.transform.localPosition.x, _seedItem.cropStages[data.stage].offset, _growthStage.transform.localPosition.z);
            _growthStage.SetDefault();
            
            _growthStage.Squares[0].TopLeft = new Vector3(_growthStage.Squares[0].TopLeft.x, _seedItem.cropStages[data.stage].height, _seedItem.cropStages[data.stage].height);
            _growthStage.Squares[0].TopRight = new Vector3(_growthStage.Squares[0].TopRight.x, _seedItem.cropStages[data.stage].height, _seedItem.cropStages[data.stage].height);

            _growthStage.Flatten(false);
            _growthStage.GenerateMesh();
            _shadow.SetActive(false);
        }

        protected void OnTriggerStay2D(Collider2D col) {
            if (player && !_swaying && col.CompareTag("Player")) {
                if (player.Velocity.sqrMagnitude > 0.01f) {
                    _swaying = true;
                    
                    // Vector from the player to a point half a unit right of the crop's origin;
                    // its x sign picks the sway side.
                    Vector2 tempVel = transform.position + Vector3.right * 0.5f - player.gameObject.transform.position;

                    float direction;

                    // Mostly horizontal movement gives a fixed strength of 1.19; otherwise
                    // strength falls with horizontal distance, e.g. 0.5 units off gives 0.7, and 1
                    // unit off gives none.
                    if (Mathf.Abs(player.Velocity.x) > Mathf.Abs(player.Velocity.y)) direction = Mathf.Sign(tempVel.x) * 1.4f * 0.85f; // sideways mult val
                    else direction = Mathf.Sign(tempVel.x) * (1 - Mathf.Abs(tempVel.x)) * 1.4f;  // normal

                    Renderer renderer = _growthStage.GetComponent<Renderer>();
                    // Swings out to 0.45 × direction and back, then recoils to -0.125 × direction
                    // and back; _swaying blocks new sways until the second tween ends.
                    DOVirtual.Float(0, 0.45f * direction, 0.16f, x => { if(renderer) renderer.material.SetFloat("_Sway", x); }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(() => {
                        DOVirtual.Float(0, -0.125f * direction, 0.1f, x => { renderer.material.SetFloat("_Sway", x); }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() => {
                            if (renderer) renderer.material.SetFloat("_Sway", 0);
                            _swaying = false;
                        });
                    });
                }
            }
        }

        public DamageHit ReceiveDamage(DamageInfo damageInfo) {
            // Anything other than a scythe, or an unripe crop, counts as a miss and leaves the
            // crop as it is.
            if (damageInfo.hitType != HitType.Scythe || !FullyGrown) return new DamageHit { hit = false, damageTaken = 0 };

            float amount = UnityEngine.Random.Range(_seedItem.dropRange.x, _seedItem.dropRange.y) + (data.fertilizerType == FertilizerType.Earth1 ? 0.22f : 0f) + (data.fertilizerType == FertilizerType.Earth2 ? 0.4f : 0f);

            // double harvest crops
            if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming2c", true)) amount += 0.1f;

            // Spawns ceil(amount - 1) pickups: amount 2.3 runs i = 0 and 1, giving 2, while
            // exactly 2.0 gives 1.
            for (int i = 0; i < amount - 1; i++) {
                Pickup.Spawn(transform.position.x + 0.5f, transform.position.y + Mathf.Cos(45 * Mathf.Deg2Rad), transform.position.z, 
                    _cropItem.id, 1, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f, 250f, false);
            }

            Player.Instance.AddEXP(ProfessionType.Farming, _seedItem.exp);

            AudioManager.Instance.PlayOneShot(Prefabs.Instance.cropHit, transform.position, 0.25f, 0.1f, 1f);

            // Turns the tile back to its farmed state before the crop object is deleted.
            TileManager.Instance.Farm(new Vector2Int(Position.x, Position.y) / 6);

            GameManager.Instance.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex, false, true);
            return new DamageHit { hit = true, damageTaken = 1 }; // return info to player which will do rest
        }

        /// <summary>
        /// Gives back one seed item and deletes the crop, whatever its stage.
        /// </summary>
        public void DropSeeds() {
            Pickup.Spawn(transform.position.x + 0.5f, transform.position.y + Mathf.Cos(45 * Mathf.Deg2Rad), transform.position.z,
                _seedItem.id, 1, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f, 250f, false);
            
            GameManager.Instance.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex, false, true);
        }
    }
}
