/*
 * Book-ghost enemy with its own attack and chase states. Unlike a standing attacker, it keeps
 * moving toward the target while attacking. It turns to face the target when it switches to
 * Attack. LateUpdate then keeps the mesh flipped toward the target's side for as long as an attack
 * runs.
 */
using UnityEngine;

namespace Wish
{
    public class GhostBook : EnemyAI
    {
        protected override void Attack()
        {
            Vector2 plrDist = _chaseTarget.position - transform.position;
            // A squared distance of 0.05 is about 0.22 units, so while attacking the book closes
            // in much nearer than the roughly 0.59-unit stop distance (0.35 squared) used in
            // Chase.
            targetVelocity = plrDist.sqrMagnitude < 0.05f ? Vector2.zero : plrDist.normalized * _chaseMoveSpeed;      // chase target when attacking
            animation = 5;

            if (!_targetInAttackRange && !_attacking)
            {
                animation = 0;
                SetAIState(AIState.Chase);
            }
            else if (!_targetInRange && !_attacking)
            {
                _chaseTarget = null;
                animation = 0;
                SetAIState(AIState.Wander);
            }
        }

        protected override void Chase()
        {
            if (_chaseTarget)
            {
                // return to wander
                if (!_targetInRange && AIFSM.timeInState > 3)
                {
                    _chaseTarget = null;
                    SetAIState(AIState.Wander);
                    return;
                }

                // chase
                Vector2 plrDist = _chaseTarget.position - transform.position;
                targetVelocity = plrDist.sqrMagnitude < 0.35f ? Vector2.zero : plrDist.normalized * _chaseMoveSpeed;
                // The book must spend more than a full second chasing before it can attack.
                if (_hasAttack && _targetInAttackRange && AIFSM.timeInState > 1)
                {
                    // Facing is set once, just before the state switch, so the attack starts
                    // pointed at the target.
                    UpdateGhostFacingDirection();
                    SetAIState(AIState.Attack);
                }
            }
            else
            {
                SetAIState(AIState.Wander);
            }
        }

        protected void UpdateGhostFacingDirection()
        {
            Vector2 plrDist = _chaseTarget.position - transform.position;
            UpdateFacingDirection(plrDist);
        }

        protected void LateUpdate()
        {
            if (_attacking)
            {
                Vector2 plrDist = _chaseTarget.position - transform.position;
                // The 0.01 dead zone on x leaves the flip alone when the target is almost straight
                // above or below. The mesh is rebuilt only when flip actually changes, not every
                // frame. flip is true when the target is to the left.
                if (plrDist.x > 0.01f && _meshGenerator.flip)
                {
                    _meshGenerator.flip = false;
                    _meshGenerator.GenerateMesh();
                }
                else if (plrDist.x < -0.01f && !_meshGenerator.flip)
                {
                    _meshGenerator.flip = true;
                    _meshGenerator.GenerateMesh();
                }
            }
        }
    }
}
