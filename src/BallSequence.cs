/*
 * Keeps an ordered linked list of balls moving along a curve, spawning new ones from a provider at
 * fixed distance intervals. Global events set speed and spawn interval on level load, toggle
 * spawning and freeze or resume movement. Each frame Update picks the speed by walking from the
 * tail, moves the balls, updates visibility and triggers, tries a spawn, and finally announces
 * once when spawning is off and the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using UnityEngine;

public class BallSequence : AObject
{
    public LevelInfo levelInfo;
    public BallProvider ballProvider;

    public float spawnInterval = 1f;

    public float ballSpeed = 1f;

    public float insertDuration = 0.2f;

    public int mininumIdenticalBallsChain = 3;

    public float slowdownPoint = 0.85f;

    public float slowBallSpeedMultipler = 0.5f;

    public bool slowsAtEnd = true;

    public bool spawnBalls = true;

    public bool moveBalls = true;

    public bool needsFirstBatch = true;

    public bool hideBallsWithNegativeDistance = true;

    [SerializeField]
    private TriggerBase[] triggers;

    [SerializeField]
    private ComplexNURBS curve;

    private bool isEmpty;

    /// <summary>
    /// Kept in descending distance: the head is furthest along the curve, the tail nearest the
    /// start, where balls spawn.
    /// </summary>
    private LinkedList<BallSequenceElement> instances = new LinkedList<BallSequenceElement>();

    public bool isSlowedDown { get; private set; }

    public static event Action<BallSequence> SlowedDown = _ => { };

    public BallSequenceElement GetHead()
    {
        return instances.FirstOrDefault();
    }

    public BallSequenceElement GetTail()
    {
        return instances.LastOrDefault();
    }

    public IEnumerable<BallSequenceElement> GetElements()
    {
        return instances;
    }

    public TriggerBase[] GetTriggers()
    {
        return triggers;
    }

    public ComplexNURBS GetCurve()
    {
        return curve;
    }

    public bool HasBallOfType(BallSequenceElement ballSequenceElement)
    {
        return ballSequenceElement.Return(a => instances.Any(a.HasSameType), false);
    }

    public BallSequenceElement InsertBall(BallSequenceElement instance, float startingDistance, float bias, float closestDistance)
    {
        // Example: distances 10, 6, 2 with a start of 4 insert before 2; a start of 1 matches
        // nothing and becomes the new tail.
        BallSequenceElement element = instances.FirstOrDefault(where => where.distance <= startingDistance);
        LinkedListNode<BallSequenceElement> node = element == null ? instances.AddLast(instance) : instances.AddBefore(element.containingNode, instance);

        instance.Setup(curve, this, node, startingDistance, bias, closestDistance);
        return instance;
    }

    private void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset, filling curve from
        // a component on the same object.
        this.GetComponent(out curve);
    }

    private void OnDestroy()
    {
        foreach (BallSequenceElement each in instances.Where(each => each != null))
        {
            Destroy(each.gameObject);
        }
    }

    private void Awake()
    {
        GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
        GlobalEvents.OnSetBallSpawnActive.Register(this, OnSetBallSpawnActive);
        GlobalEvents.OnBallFreezeStart.Register(this, OnBallFreezeStart);
        GlobalEvents.OnBallFreezeFinish.Register(this, OnBallFreezeFinish);
    }

    private void OnBallFreezeFinish()
    {
        moveBalls = true;
    }

    private void OnBallFreezeStart()
    {
        moveBalls = false;
    }

    private void OnSetBallSpawnActive(bool isActive)
    {
        spawnBalls = isActive;
    }

    private void LevelWasLoaded(LevelInfo levelInfo)
    {
        ballSpeed = levelInfo.ballSpeed;
        spawnInterval = levelInfo.spawnInterval;
        this.levelInfo = levelInfo;
    }

    private void CheckElementSpawn()
    {
        if (instances.IsEmpty() || GetTail().distance >= spawnInterval)
        {
            if (spawnBalls)
            {
                // A connected tail puts the new ball one interval behind it (tail 1.3, interval 1
                // gives 0.3); otherwise, or on an empty list, it starts at 0.
                var distance = GetTail().If(a => a.connectedToNext).Return(a => a.distance - spawnInterval, 0f);

                if (ballProvider == null)
                {
                    return;
                }

                BallSequenceElement instance = ballProvider.GetBall();
                if (instance != null)
                {
                    // A ball placed at 0 starts a new batch: it is unlinked from the element
                    // before it in the list, on both sides.
                    InsertBall(instance, distance, 0, -1).If(_ => distance == 0).Do(
                        a =>
                        {
                            a.connectedToNext = true;
                            a.connectedToPrevious = false;
                            a.previous.Do(p => p.connectedToNext = false);
                        }
                    );
                }
            }
        }
    }

    private void Start()
    {
        if (ballProvider == null)
        {
            ballProvider = Level.current.ballSequenceProvider;
        }
    }

    private void Update()
    {
        if (!instances.IsEmpty())
        {
            float newBallSpeed = ballSpeed;
            BallSequenceElement tail = GetTail();
            if (slowsAtEnd)
            {
                // Walks back from the tail while speed is unreduced; an element past slowdownPoint
                // of its distance rate sets the slowed speed. With moveLastBatchOnly the last
                // argument is false.
                tail.MapPreviousWhile(
                    each =>
                    {
                        newBallSpeed = each.distanceRate >= slowdownPoint ? ballSpeed * slowBallSpeedMultipler : ballSpeed;
                    },
                    each => newBallSpeed == ballSpeed,
                    !levelInfo.moveLastBatchOnly
                );

                // Exact equality holds because newBallSpeed was assigned this same product;
                // SlowedDown fires only on entering the slowed state.
                bool shouldBeFlaggedAsSlowedDown = newBallSpeed == ballSpeed * slowBallSpeedMultipler;
                if (shouldBeFlaggedAsSlowedDown && !isSlowedDown)
                {
                    SlowedDown(this);
                }

                isSlowedDown = shouldBeFlaggedAsSlowedDown;
            }

            if (moveBalls)
            {
                tail.MapPrevious(
                    each =>
                    {
                        each.Move(newBallSpeed);
                    },
                    !levelInfo.moveLastBatchOnly
                );
            }

            tail.MapPrevious(
                each =>
                {
                    each.SetVisible(each.distance > 0);
                    foreach (TriggerBase trigger in triggers)
                    {
                        trigger.Evaluate(each);
                    }
                },
                true
            );
        }

        // Runs after movement so the spawn check sees this frame's tail distance.
        CheckElementSpawn();

        if (!spawnBalls && instances.IsEmpty() && !isEmpty)
        {
            GlobalEvents.OnSequenceEmpty.Call(this);
            // Latches so OnSequenceEmpty is raised only once.
            isEmpty = true;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // slowdownPoint is a fraction of curve length: 0.85 of a 20-unit curve marks 17 units.
        Gizmos.DrawSphere(curve.CalculatePointByDistance(slowdownPoint * curve.length), 0.5f);
    }
}
