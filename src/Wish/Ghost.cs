/*
 * Ghost enemy's versions of the EnemyAI attack and chase states. While attacking it stands still
 * with animation 5. It goes back to chasing once the target leaves attack range, or drops the
 * target and wanders once the target leaves detection range, but only when no attack is running.
 */
using QFSW.QC.Actions;
using QFSW.QC.Utilities;
using QFSW.QC;
using UnityEngine;


namespace Wish
{
    public class Ghost : EnemyAI
    {
        protected override void Attack()
        {
            animation = 5;
            targetVelocity = Vector2.zero;
            // The rigidbody's velocity is cleared as well as targetVelocity, so any current motion
            // stops, not just the requested motion.
            _rigidBody.velocity = Vector2.zero;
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
                // A sqrMagnitude under 0.5 means closer than about 0.71 units, where the ghost
                // stops instead of moving.
                targetVelocity = plrDist.sqrMagnitude < 0.5f ? Vector2.zero : plrDist.normalized * _chaseMoveSpeed;
                // Attack needs at least 0.5 s in Chase.
                if (_hasAttack && _targetInAttackRange && AIFSM.timeInState > 0.5f)
                {
                    SetAIState(AIState.Attack);
                }
            }
            else
            {
                SetAIState(AIState.Wander);
            }
        }
    }
}
