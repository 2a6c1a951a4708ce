using UnityEngine;

/// <summary>
/// The kamikaze leaps at the player and, once it comes down onto the ground, explodes and destroys
/// itself.
/// </summary>
public class KamikazeJumping : BaseState
{
    // castPos sits 0.1 above the feet, so this reach finds the ground only on touching it.
    private const float groundCastDist = 0.2f;

    private KamikazeEnemySM _sm;
    private bool _hasRisen;
    private bool _hasExploded;

    public KamikazeJumping(KamikazeEnemySM stateMachine) : base("KamikazeJumping", stateMachine)
    {
        _sm = stateMachine;
    }

    public override void Enter()
    {
        base.Enter();

        _hasRisen = false;

        // Leap towards the player's side.
        float xVelocity = _sm.chasingMoveSpeed;

        if (_sm.Player.position.x < _sm.transform.position.x)
        {
            xVelocity *= -1f;
        }

        _sm.rb2d.velocity = new Vector2(xVelocity, _sm.jumpVelocity);
    }

    public override void UpdatePhysics()
    {
        base.UpdatePhysics();

        if (_sm.rb2d.velocity.y > 0f)
        {
            _hasRisen = true;
        }

        // The ground is only checked while falling, so the ground it jumps from does not count.
        if (_hasRisen && _sm.rb2d.velocity.y <= 0f && IsGrounded())
        {
            Explode();
        }
    }

    private bool IsGrounded()
    {
        // Under the body's centre at castPos' height: castPos itself is ahead and may be in a wall.
        Vector3 startPos = new Vector3(_sm.transform.position.x, _sm.castPos.position.y);
        Vector3 targetPos = startPos;
        targetPos.y -= groundCastDist;

        return Physics2D.Linecast(startPos, targetPos, 1 << LayerMask.NameToLayer("Ground"));
    }

    private void Explode()
    {
        // Destroy only takes effect at the end of the frame, so this keeps it from exploding twice.
        if (_hasExploded)
        {
            return;
        }

        _hasExploded = true;

        Vector3 position = _sm.transform.position;
        VFXManager.Instance.InstantiateExplosionVFX(position);

        // The kamikaze's own channel is destroyed with it, so the sound plays on the general one.
        const float volume = 0.1f;
        GeneralAudioManager.Instance.AudioSelector.AudioManagerChannel3.PlayOneShot(GeneralAudioManager.AudioEffects.explosion1, volume);

        // Every HealthSystem in range takes damage, as with the bomb, except the kamikaze's own.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(position, _sm.explosionRange);
        foreach (Collider2D col in colliders)
        {
            HealthSystem damage = col.GetComponent<HealthSystem>();
            if (damage != null && damage.gameObject != _sm.gameObject)
            {
                damage.TakeDamage(_sm.explosionDamage);
            }
        }

        Object.Destroy(stateMachine.gameObject);
    }
}
