/*
 * Moves the player character in its current direction through physics on each fixed step, and
 * exposes that direction, its position and the frozen, waiting, dead and boost flags as statics
 * for other scripts. Steering comes in through SetDirection, collisions with tagged objects
 * redirect the character, and a stuck check reverses it when the body stops moving. The visible
 * body trails behind on its own transform, and one directional sprite is shown per step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AvatarController : MonoBehaviour
{
    //Singleton instance variable
    private static AvatarController instance = null;

    public static Vector2 direction;

    Rigidbody2D rgd;

    [Range(0, 50)]
    public float speed;

    /// <summary>
    /// Seconds of boost left; while above zero, movement is doubled and SetOnFire will spawn fire.
    /// </summary>
    public static float boostTime = 0;


    public static bool frozen = false;
    public static bool waiting = false;
    public static bool dead = false;

    public Transform bodyRenderer;
    public List<SpriteRenderer> directions;

    public GameObject firePrefab;
    Fire fire;

    public Animator blackHole;

    Vector3 lastPosition;
    float idleTimeXY = 0;
    float inactivity = 0;



    void Awake()
    {
        // Statics keep their values across scene reloads, so every new level resets them here and
        // starts waiting and facing down.
        frozen = false;
        waiting = true;
        dead = false;
        boostTime = 0;


        direction = new Vector2(0, -1).normalized;


        rgd = GetComponent<Rigidbody2D>();

        lastPosition = transform.position;

        instance = this;

        // Detached so that Update can ease it toward the physics body instead of having it move
        // rigidly with it.
        bodyRenderer.parent = null;
    }

    public static Vector2 GetDirection()
    {
        return direction;
    }

    public static void SetDirection(Vector2 v)
    {
        if (frozen) return;

        if (waiting) return;

        direction = v;
    }

    public static void EnterTheHole()
    {
        instance.blackHole.SetTrigger("getIn");
    }

    public static void SetOnFire()
    {
        if (boostTime > 0)
        {
            var fireInstance = GameObject.Instantiate(instance.firePrefab, instance.transform.position, Quaternion.identity);
            instance.fire = fireInstance.GetComponent<Fire>();
            instance.fire.target = instance.transform;
        }
    }

    public static void SetPosition(Vector2 v)
    {
        instance.transform.position = (Vector3)v + new Vector3(0,0,instance.transform.position.z);
    }

    public static Vector2 GetPosition()
    {
        return instance.transform.position;
    }

    int DirectionSprite()
    {
        // Eight 45° sectors centred on the axes and diagonals pick an index into directions.
        // Facing down, (0,-1) gives -90°, which is shifted to 270° and returns 4; facing right
        // returns 2.
        float halfSegmentAngle = 45f / 2f;

        float rotation = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        // Waiting is checked before dead; both use indices past the eight direction sprites.
        if(waiting)
        {
            return 9;
        }

        if(dead)
        {
            return 8;
        }

        if (rotation < 0f)
            rotation += 360;

        if (rotation <= halfSegmentAngle || rotation > 360f - halfSegmentAngle)
            return 2;

        if (rotation > (1 * 45f) - halfSegmentAngle && rotation <= (1 * 45f) + halfSegmentAngle)
            return 1;

        if (rotation > (2 * 45f) - halfSegmentAngle && rotation <= (2 * 45f) + halfSegmentAngle)
            return 0;

        if (rotation > (3 * 45f) - halfSegmentAngle && rotation <= (3 * 45f) + halfSegmentAngle)
            return 7;
        if (rotation > (4 * 45f) - halfSegmentAngle && rotation <= (4 * 45f) + halfSegmentAngle)
            return 6;
        if (rotation > (5 * 45f) - halfSegmentAngle && rotation <= (5 * 45f) + halfSegmentAngle)
            return 5;

        if(rotation > (6 * 45f) - halfSegmentAngle && rotation <= (6 * 45f) + halfSegmentAngle)
            return 4;
        if(rotation > (7 * 45f) - halfSegmentAngle && rotation <= (7 * 45f) + halfSegmentAngle)
            return 3;

        return -1;      
    }

    void FixedUpdate()
    {
        for (int i = 0; i < directions.Count; i++)
        {
            // Runs before the frozen and waiting checks, so the sprite still updates while the
            // character stands still.
            directions[i].enabled = DirectionSprite() == i;
        }

        if (frozen) return;

        if (waiting) return;


        // Example: speed 5 with a 0.02 s fixed step moves 0.1 units per step, or 0.2 while
        // boosted.
        rgd.MovePosition(transform.position + (Vector3) direction * Time.fixedDeltaTime * speed * (boostTime > 0 ? 2 : 1));

        // Once x and y have been unchanged for over 0.1 s, the direction is nudged by up to 0.05
        // per axis, renormalised and reversed; for example, (1,0) nudged to (1.02,-0.03) ends near
        // (-1,0.03).
        if (transform.position.x == lastPosition.x && transform.position.y == lastPosition.y)
        {
            idleTimeXY += Time.fixedDeltaTime;
        }
        else
        {
            idleTimeXY = 0;
        }

        if(idleTimeXY > 0.1f)
        {
            direction += new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 0.05f;
            direction = direction.normalized;
            direction *= -1f;

            idleTimeXY = 0;
        }

        lastPosition = transform.position;
    }

    void Update()
    {
        if (boostTime > 0)
        {
            boostTime -= Time.deltaTime;
        }

        inactivity += Time.deltaTime;

        if(Input.anyKey)
        {
            inactivity = 0;
        }

        // 15 s without any key or pointer input puts the character back to waiting.
        if(inactivity > 15f)
        {
            waiting = true;
            inactivity = 0;
        }

        // A rate of 17 per second closes most of the gap between the body sprite and the physics
        // position within a few frames.
        bodyRenderer.transform.position = Vector3.Lerp(bodyRenderer.transform.position, transform.position, Time.deltaTime * 17f);
    }

    void Bounce(float amount)
    {
        StopAllCoroutines();
        StartCoroutine(BounceCoroutine(amount));
    }

    IEnumerator BounceCoroutine(float amount)
    {
        // The length is fixed from the current frame time. At 60 fps, 0.2/0.0167 truncates to 11
        // frames, over which the scale rises from 0.85 to 0.85+amount at the halfway point and
        // then falls back.
        int frameCount = (int)(0.2f / Time.deltaTime);
        float scale = 0.85f;

        for (int i = 0; i < frameCount; i++)
        {
            yield return new WaitForEndOfFrame();

            float progression = (i * 1f) / ((frameCount - 1) * 1f);

            transform.localScale = Vector3.one * (scale + (amount * Mathf.Sin(progression * Mathf.PI)));
        }

        transform.localScale = Vector3.one * 0.85f;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        var particleShooter = collision.gameObject.GetComponent<ParticleShooter>();
        var bouncer = collision.gameObject.GetComponent<Bouncer>();

        // The angle, from 0 to 180, between the travel direction and the surface normal; it feeds
        // the squash and particle effects.
        var angle = Vector2.Angle(direction, collision.GetContact(0).normal);

        if (bouncer != null)
        {
            bouncer.Bounce(angle);
        }

        if (particleShooter != null)
        {
            particleShooter.Shoot(angle);
        }

        // Bounce ball
        if(collision.gameObject.tag == "bounce")
        {
            direction = Vector2.Reflect(direction, collision.contacts[0].normal);

            Bounce(0.15f);
        }

        // Drawn line
        if(collision.gameObject.tag == "line")
        {
            // The line is removed from the shared list before it is killed, and the character
            // leaves along the contact normal rather than reflecting.
            DrawLine.allLines.Remove(collision.gameObject.transform.parent.gameObject.GetComponent<Line>());

            direction = collision.contacts[0].normal;

            collision.gameObject.transform.parent.GetComponent<Line>().Kill();

            Bounce(0.15f);
        }
    }
}
