/*
 * Moves one pooled sprite for a SplashEffect. The constructor copies the effect's settings, and
 * initiate draws a random spawn point and velocity. The effect takes idle particles with activate
 * and calls updatePosition each frame to move, spin, bounce and fade them. When the lifespan or
 * the fade runs out, kill hides the particle and respawns it through reset unless the effect is
 * live-once, then reports the loss with addParticle.
 */
using UnityEngine;

public class Particle {
    //single particle controlled by a splash effect

    private float timeToLive; //lifespan of the particle
    private Vector2 initialPosition; //spawn position
    private Vector2 acceleration; //acceleration vector
    private Vector2 velocity; //velocity vector
    private float angularSpeed; //spin speed

    private Transform particleTransform; //reference to the particle transform
    private bool isActive;

    private float xBound, yBound; //random offset inside the particle cloud
    private float explosionMag; //explosion magnitude

    private SpriteRenderer spriteRenderer;
    private bool smoke, alpha; //effect flags taken from the splash effect
    private bool multiDirectionalX, multiDirectionalY;

    private SplashEffect splashEffect; //owning effect
    private bool isExplosion;

    private float bottomPosition; //floor height for bouncing
    private float timePassed, alphaTimePassed;

    public GameObject particleObject;
    private Transform currentTransform; //reference to the effect transform
    private Animator animator;

    private bool dead = true;
    public bool bounce = true;
    private float currentAlpha = 1;

    public Particle(SplashEffect splashEffect, Transform particleTransform, Transform currentTransform)
    {// take the settings of the owning effect
        this.currentTransform = currentTransform;
        this.splashEffect = splashEffect;
        this.particleTransform = particleTransform;
        particleObject = particleTransform.gameObject;
        timeToLive = splashEffect.timeToLive;
        acceleration = splashEffect.acceleration;
        angularSpeed = Random.Range(-splashEffect.angularSpeed, splashEffect.angularSpeed);
        smoke = splashEffect.smokeEffect;
        alpha = splashEffect.alphaEffect;
        multiDirectionalX = splashEffect.multiDirectionalX;
        multiDirectionalY = splashEffect.multiDirectionalY;
        isExplosion = splashEffect.isExplosion;
        explosionMag = splashEffect.explosionMagnitude;
        spriteRenderer = particleTransform.gameObject.GetComponent<SpriteRenderer>();
        initiate();
    }
    public float getLifeTime()
    {
        return timePassed;
    }
    public void initiate()
    {// pick a random spawn position and velocity
        // Acceleration and velocity are read again on every spawn, so a direction flip made on the
        // effect with switchDirectionX reaches later spawns.
        acceleration = splashEffect.acceleration;
        float sizeX = splashEffect.size.x;
        float sizeY = splashEffect.size.y;
        xBound = Random.Range(-sizeX, sizeX);
        yBound = Random.Range(-sizeY, sizeY);
        // The spawn point is the effect position plus a random offset inside the size box plus
        // positionAdder; with size (1, 0.5), the x offset falls in -1..1 and the y offset in
        // -0.5..0.5.
        initialPosition = new Vector2(currentTransform.position.x + xBound + splashEffect.positionAdder.x, currentTransform.position.y + yBound + splashEffect.positionAdder.y);

        float velocityX = splashEffect.velocity.x;
        float velocityY = splashEffect.velocity.y;
        if (!isExplosion)
        {
            if (multiDirectionalX)
            {
                velocityX = Random.Range(-velocityX, velocityX);
            }
            if (multiDirectionalY)
            {
                velocityY = Random.Range(-velocityY, velocityY);
            }
        }
        else
        {// explosion goes in a random direction
            // The angle covers a full circle in radians, so every explosion particle leaves at
            // explosionMag speed in a random direction.
            float angle = Random.Range(0f, 6.2831855f);
            velocityX = explosionMag * Mathf.Cos(angle);
            velocityY = explosionMag * Mathf.Sin(angle);
        }
        velocity = new Vector2(velocityX, velocityY);
        if (bounce)
        {
            // The floor is a world y between -0.70 and -0.60, drawn per spawn so particles don't
            // all land on one line.
            bottomPosition = Random.Range(-0.05f, 0.05f) - 0.65f;
        }
        spriteRenderer.color = new Color(1, 1, 1, 1);
        timePassed = 0;
        alphaTimePassed = 0;
    }
    public void reinitiate()
    {
        getGameObject().SetActive(false);
        deActivate();
        dead = false;
        initiate();
    }
    public Transform reset()
    {// respawn the particle unless the effect lives once
        // A live-once effect gets null back and the particle stays hidden.
        if (splashEffect.getLiveOnce())
        {
            return null;
        }
        initiate();
        dead = false;
        updatePosition(0);
        particleObject.SetActive(true);
        if (animator != null)
        {
            // Random.Range on ints excludes the top value, so colorOfSmoke 2 gives a smokeId of
            // 21, 22 or 23.
            int smokeId = splashEffect.colorOfSmoke * 10 + Random.Range(1, 4);
            animator.SetInteger("smokeId", smokeId);
        }
        return particleTransform;
    }
    public void updatePosition(float deltaTime)
    {// move, spin, bounce and fade the particle
        if (!isActive)
        {
            return;
        }
        timePassed += deltaTime;
        // timePassed restarts at each bounce but alphaTimePassed does not, so lifespan and fade
        // both use the particle's whole age.
        alphaTimePassed += deltaTime;
        // With the alpha effect on, the lifespan is ignored and the fade below decides when the
        // particle dies.
        if (!alpha && alphaTimePassed >= timeToLive)
        {
            kill();
            return;
        }
        float timeSquared = timePassed * timePassed;
        // x is damped by 1/2^(t²), a factor of 1/2 at t = 1 and 1/16 at t = 2; y follows plain
        // projectile motion with the acceleration subtracted.
        particleTransform.position = new Vector2(initialPosition.x + velocity.x * timePassed * (1 / Mathf.Pow(2, timeSquared)) - acceleration.x * timeSquared * 0.5f, initialPosition.y + timePassed * velocity.y - acceleration.y * timeSquared * 0.5f);
        particleTransform.Rotate(0, 0, angularSpeed * deltaTime);
        if (bounce)
        {
            if (particleTransform.position.y <= bottomPosition)
            {// bounce on the floor
                // Vertical speed at impact is reversed and quartered: vy = 2, ay = 10 and t = 0.5
                // give 2 - 5 = -3, so the particle leaves upward at 0.75.
                velocity = new Vector2(velocity.x * timePassed * (1 / Mathf.Pow(2, timeSquared)) - acceleration.x * timePassed, -(velocity.y - acceleration.y * timePassed) / 4);
                timePassed = 0;
                initialPosition.x = particleTransform.position.x;
                initialPosition.y = bottomPosition + 0.001f;
                particleTransform.position = new Vector2(initialPosition.x, initialPosition.y);
            }
        }
        if (alpha || smoke)
        {
            Color color = spriteRenderer.color;
            if (smoke)
            {
                // Smoke darkens from bright to black, with channels of 1.5 at spawn, 1.0 at 0.2 s
                // and 0 at 0.6 s; the new Color also sets alpha back to 1 before the alpha step.
                color = new Color(1.5f - 2.5f * alphaTimePassed, 1.5f - 2.5f * alphaTimePassed, 1.5f - 2.5f * alphaTimePassed);
            }
            if (alpha)
            {
                // Alpha starts at 2, drops to 1 near 0.58 s and reaches 0 near 0.82 s, which ends
                // the particle; currentAlpha stays 1 when only smoke is on.
                currentAlpha = 2 - 3 * alphaTimePassed * alphaTimePassed;
                color.a = currentAlpha;
            }
            spriteRenderer.color = color;
            if (currentAlpha <= 0)
            {
                kill();
            }
        }
    }
    private void kill()
    {
        particleObject.SetActive(false);
        dead = true;
        reset();
        // The effect counts the loss, and a live-once effect stops making particles after
        // maxParticles losses.
        splashEffect.addParticle();
    }
    public void setAnimator(Animator animator)
    {
        this.animator = animator;
    }
    public GameObject getGameObject()
    {
        return particleTransform.gameObject;
    }
    public Vector2 getInitialPosition()
    {
        return initialPosition;
    }
    public bool activate()
    {// activate the particle if it is in the pool
        // Only an idle particle is taken, so the effect's pool search moves on to the next
        // particle when this returns false.
        if (!isActive)
        {
            initiate();
            isActive = true;
            particleObject.SetActive(true);
            if (animator != null)
            {
                int smokeId = splashEffect.colorOfSmoke * 10 + Random.Range(1, 4);
                if (animator.isInitialized)
                {
                    animator.SetInteger("smokeId", smokeId);
                }
            }
            return true;
        }
        return false;
    }
    public void deActivate()
    {
        isActive = false;
        dead = true;
    }
}
