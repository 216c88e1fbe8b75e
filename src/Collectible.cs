/*
 * Handles pickups and hazards by GoalType. Trigger contact collects money and carrots, which fly
 * toward their HUD icon and fade; it also grants the chilli boost or drops the character into a
 * hole. Solid contact blows up a death bomb and reloads the level, or bursts a box into carrots.
 * Burst carrots use Jump to arc to random free spots, and the jumping flag holds off the idle
 * hover meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Collectible : MonoBehaviour
{
    public enum GoalType
    {
        Money,
        Carrot,
        CarrotBox,
        Chilli,
        Hole,
        Death
    }

    [Header("for jumpers only")]
    public AnimationCurve jump;

    [Header("for boxes only")]
    public int carrotCount;
    public float explosionRadius;
    public float jumpSpeed;

    public GameObject carrotPrefab;

    public GoalType type;

    bool done;

    [HideInInspector]
    public bool jumping;

    public static Vector2 surfacePos;

    Vector3 targetPos;

    SpriteRenderer spriteRenderer;

    public Transform shadow;

    Animator animator;

    public List<Collectible> otherBombs;

    float animationRandomizerA;
    float animationRandomizerB;

    // Start is called before the first frame update
    void Start()
    {
        // The rest position for the hover; after collection the same field holds the point to fly
        // to.
        targetPos = transform.position;

        spriteRenderer = GetComponent<SpriteRenderer>();

        animator = GetComponent<Animator>();

        // A random phase of 0 to 0.66π and a speed factor of 1 to 1.1, so that neighbouring items
        // do not bob in step.
        animationRandomizerA = UnityEngine.Random.Range(0, 0.33f) * 2 * Mathf.PI;
        animationRandomizerB = UnityEngine.Random.Range(1f, 1.1f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "avatar" || done)
        {
            return;
        }

        // Set before any effect, so a second trigger contact does nothing.
        done = true;

        if (type == GoalType.Money)
        {
            LevelManager.AddMoney();
            targetPos = CollectibleHud.MoneyHUDPosition();
            Destroy(shadow.gameObject);
        }

        else if (type == GoalType.Carrot)
        {
            LevelManager.AddCarrots();
            targetPos = CollectibleHud.CarrotsHUDPosition();
            Destroy(shadow.gameObject);
        }

        else if (type == GoalType.Chilli)
        {
            // boostTime must be set first, because SetOnFire only spawns fire while it is above
            // zero.
            AvatarController.boostTime = 5;
            AvatarController.SetOnFire();

            Destroy(gameObject);
        }

        else if (type == GoalType.Hole)
        {
            // A hole records where the character went down and freezes it; 15 s later OutOfTheHole
            // plays the trigger again and hides the hole. The early return leaves the hole
            // unscaled.
            surfacePos = AvatarController.GetPosition();

            AvatarController.EnterTheHole();
            AvatarController.frozen = true;

            Invoke("OutOfTheHole", 15f);

            return;
        }

        // Collected items drop their sorting component, shrink to 85% and are destroyed after 1 s,
        // while Update flies and fades them.
        SortingOrder sortingOrder = GetComponent<SortingOrder>();
        transform.localScale *= 0.85f;
        Destroy(sortingOrder);

        Invoke("SelfDestruct", 1f);
    }

    void SelfDestruct()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "avatar")
        {
            // A death bomb animates, clears its back sprite, shakes the camera and freezes the
            // character; LoseLevel runs 1 s later.
            if(type == GoalType.Death)
            {
                ExplodeDeath();

                LevelElement lvl = GetComponent<LevelElement>();
                lvl.backSprite.sprite = null;
                CameraResizer.Wobble();
                AvatarController.frozen = true;
                return;
            }
            else if (type == GoalType.CarrotBox)
            {
                LevelElement lvl = GetComponent<LevelElement>();
                lvl.backSprite.sprite = null;
            }

            // Every other type, boxes included, plays the burst; only CarrotBox also clears its
            // back sprite.
            StopAllCoroutines();
            StartCoroutine(Explode());
        }
    }

    public void ExplodeDeath()
    {
        animator.SetTrigger("explode");

        AvatarController.frozen = true;

        Invoke("LoseLevel", 1f);
    }

    void LoseLevel()
    {
        AnalyticsManager.LevelLost();
        // Reloading the active scene restarts the level, and AvatarController's Awake resets its
        // statics.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void KillAvatar()
    {
        AvatarController.dead = true;
    }


    void OutOfTheHole()
    {
        AvatarController.EnterTheHole();

        gameObject.SetActive(false);
    }

    void Update()
    {
        if (done)
        {
            if (type != GoalType.Hole)
            {
                // The item moves toward targetPos at a rate of 5 per second and loses 1.5 alpha
                // per second, so a fully opaque item is transparent after about 0.67 s, before its
                // 1 s destroy.
                transform.position = Vector2.Lerp(transform.position, targetPos, Time.deltaTime * 5f);

                if (spriteRenderer.color.a > 0)
                {
                    spriteRenderer.color -= new Color(0, 0, 0, Time.deltaTime * 1.5f);
                } 
            }
        }
        else
        {
            // The idle hover is 0.025 units; the shadow stays 0.6 below the rest point and pulses
            // by 5% in time with it.
            if (type == GoalType.Money || type == GoalType.Carrot || type == GoalType.Chilli)
            {
                if (!done && !jumping)
                {
                    transform.position = targetPos + 0.025f * new Vector3(0, Mathf.Sin(Time.time * 5f * animationRandomizerB + animationRandomizerA), 0);

                    if (shadow != null)
                    {
                        shadow.position = targetPos - new Vector3(0, 0.6f, 0);
                        shadow.localScale = Vector3.one * (1 + Mathf.Sin(Time.time * 5f * animationRandomizerB + animationRandomizerA) * 0.05f);
                    }
                }
            }
        }
    }

    IEnumerator Explode()
    {
        // A squash of about 0.2 s: a sine over 0 to 1.5π grows the scale by 0.2 a third of the way
        // in and ends 0.2 below the start. Max guards the single-frame case.
        int frameCount = (int)(0.2f / Time.deltaTime);
        float scale = transform.localScale.x;

        for (int i = 0; i < frameCount; i++)
        {
            yield return new WaitForEndOfFrame();

            float progression = (i * 1f) / (Mathf.Max(frameCount - 1, 1) * 1f);

            transform.localScale = Vector3.one * (scale + 0.2f * Mathf.Sin(progression * Mathf.PI * 3f / 2f));
        }

        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Collider2D>().enabled = false;

        for (int i = 0; i < carrotCount; i++)
        {
            GameObject currentCarrot =
            Instantiate(carrotPrefab, transform.position, Quaternion.identity);
            
            currentCarrot.transform.parent = LevelManager.currentLevel;

            Collectible carrot = currentCarrot.GetComponent<Collectible>();

            // Candidate points lie in a square around the box with a half-size of explosionRadius,
            // capped at the playable width. Draws repeat until one is inside the playable area and
            // clear of colliders.
            Vector2 point = (Vector2)transform.position + new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * Mathf.Min(explosionRadius, LevelManager.instance.playableArea.xMax - LevelManager.instance.playableArea.xMin);
            while (!LevelManager.IsInPlayableArea(point) || LevelElement.IsWithinAnyCollider(point))
            {
                point = (Vector2)transform.position + new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * Mathf.Min(explosionRadius, LevelManager.instance.playableArea.xMax - LevelManager.instance.playableArea.xMin);
            }

            // Flight time and arc height both use the point's distance from the box.
            float distance = Vector2.Distance(transform.position, point);
            // Example: 2 units at jumpSpeed 4 gives a 0.5 s flight with an arc 2 units high.
            carrot.Jump(point, distance / jumpSpeed, distance);
        }

    }

    public void Jump(Vector2 pos, float time, float height)
    {
        StopAllCoroutines();
        StartCoroutine(JumpCoroutine(pos, time, height));
    }

    IEnumerator JumpCoroutine(Vector2 pos, float time, float height)
    {
        jumping = true;

        Collider2D coll = GetComponent<Collider2D>();
        // The collider stays off for the whole flight, so the carrot cannot be collected mid-air.
        coll.enabled = false;

        Vector2 originObj = transform.position;

        SortingOrder sortingOrder = GetComponent<SortingOrder>();

        Vector2 originAnchor = sortingOrder.anchor.transform.position;
        Vector2 anchorLocalPos = sortingOrder.anchor.transform.localPosition;

        Vector2 finalAnchor = pos;
        
        // The object's target is offset by the anchor's local position, so the anchor rather than
        // the pivot lands on pos. Meanwhile the anchor slides along the ground line to keep
        // sorting right.
        Vector2 finalObj = pos - (Vector2)sortingOrder.anchor.transform.localPosition;

        int frameCount = (int)(time / Time.deltaTime);

        for (int i = 0; i < frameCount; i++)
        {
            yield return new WaitForEndOfFrame();

            float progression = (i * 1f) / (Mathf.Max(frameCount - 1, 1) * 1f);

            // The jump curve at the clamped progress, scaled by height, adds the arc on top of the
            // straight path.
            transform.position = Vector2.Lerp(originObj, finalObj, progression) + new Vector2(0 , jump.Evaluate(Mathf.Clamp(progression, 0, 1)) * height);
            sortingOrder.anchor.transform.position = Vector2.Lerp(originAnchor, finalAnchor, progression);
        }

        // The hover resumes around the landing point, and the anchor returns to its usual local
        // offset.
        targetPos = finalObj;
        coll.enabled = true;

        sortingOrder.anchor.transform.localPosition = anchorLocalPos;

        jumping = false;
    }
}
