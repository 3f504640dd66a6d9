/*
 * Animates a cloud that grows in, drifts one way for eight seconds, then shrinks and destroys
 * itself. While it drifts, a cloud spawned by the local player randomly waters tiles under and
 * around it. SetCloudPath starts all the tweens and records the start time and ownership flag that
 * Update reads every frame.
 */
using DG.Tweening;
using QFSW.QC;
using UnityEngine;

namespace Wish
{
    public class Cloud : Entity
    {
        float _timeStart;
        const float _duration = 8;

        bool fromLocalPlayer;

        public void SetCloudPath(Direction direction, bool fromLocalPlayer = true)
        {
            _timeStart = Time.time;
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            transform.DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(DG.Tweening.Ease.OutCubic);
            // The shrink starts at 7.75 s, so it finishes together with the 8 s move, whose
            // OnComplete destroys the object.
            transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.25f).SetEase(DG.Tweening.Ease.InCubic).SetDelay(_duration - 0.25f);
            transform.DOBlendableLocalMoveBy(Utilities.OffsetFromDirection(direction) * _duration, _duration).SetEase(DG.Tweening.Ease.Linear).OnComplete(
                () =>
                {
                    Destroy(gameObject);
                });
            var treeColor = Renderer.material.GetColor("_Color");
            Renderer.material.SetColor("_Color", new Color(1, 1, 1, 0.8f));
            // Fades the material alpha from 0.1 up to 0.8 over the same 0.25 s as the grow-in.
            DOTween.ToAlpha(() => treeColor, x => Renderer.material.SetColor("_Color", x), 0.8f, 0.25f).SetEase(DG.Tweening.Ease.Linear).From(0.1f);

            this.fromLocalPlayer = fromLocalPlayer;
        }

        protected virtual void Update()
        {
            if (!fromLocalPlayer)
                return;

            // Scans a 6×6 block from -3 to 2 on each axis and keeps cells within radius 3. The
            // per-frame chance is 0.75 × deltaTime × a factor that rises from 0.333 to 2 over five
            // seconds, so each cell starts near 0.25 waterings per second and reaches 1.5.
            for (int x = -3; x < 3; x++)
            {
                for (int y = -3; y < 3; y++)
                {
                    if (!(x*x + y*y <= 3*3) || !Utilities.Chance(0.75f * Time.deltaTime * Mathf.Lerp(0.333f, 2, (Time.time - _timeStart) / 5)))
                        continue;

                    // The int casts truncate toward zero, so small negative positions fall on row
                    // or column 0.
                    Vector3 tilePosition = new Vector3(transform.position.x + x, transform.position.y / Mathf.Sqrt(2) + y);
                    Vector2Int tilePositionInt = new Vector2Int((int)tilePosition.x, (int)tilePosition.y);
                    if (!TileManager.Instance.IsWaterable(tilePositionInt))
                        continue;

                    TileManager.Instance.Water(tilePositionInt, ScenePortalManager.ActiveSceneIndex);
                }
            }
        }
    }
}
