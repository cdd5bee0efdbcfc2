/*
 * During a game, repeatedly highlights the longest run of adjacent balls matching the gun's
 * current ball type, searched in one randomly chosen ball sequence. Game start launches the hint
 * loop, game finish stops all coroutines, and gun ball changes update the type searched for.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BallHintController : MonoBehaviour
{
    private SpriteType activeSpriteType;

    public float minChainPickInterval = 4f;

    public float maxChainPickInterval = 7f;

    public int minimumChainLength = 2;

    public void Awake()
    {
        GlobalEvents.OnGunBallChange.Register(this, OnGunBallChange);
        GlobalEvents.OnGameStarted.Register(this, OnGameStarted);
        GlobalEvents.OnGameFinished.Register(this, OnGameFinished);
    }

    private void OnGameStarted()
    {
        StartCoroutine(GiveHint());
    }

    private void OnGameFinished()
    {
        StopAllCoroutines();
    }

    private IEnumerator GiveHint()
    {
        while (true)
        {
            // With the defaults a hint comes every 4 to 7 seconds, re-drawn each round.
            yield return new WaitForSeconds(Random.Range(minChainPickInterval, maxChainPickInterval));
            IEnumerable<BallSequenceElement> chain = GetLongestBallChain();
            foreach (BallSequenceElement each in chain)
            {
                each.Highlight();
            }
        }
    }

    private IEnumerable<BallSequenceElement> GetLongestBallChain()
    {
        BallSequence ballSequence = BallSequenceManager.GetBallSequences().RandomElement();
        var activeTypeElements = from a in ballSequence.GetElements() where a.skinnableSprite.spriteType == activeSpriteType select a;
        // A run starts where the element is unconnected to its predecessor or differs from it in
        // type, so each run is measured once, from its first ball.
        var chainStarters = from a in activeTypeElements where !a.connectedToPrevious || !a.HasSameType(a.previous) select a;
        var suitableChains = from a in chainStarters where GetChainLength(a) >= minimumChainLength select a;
        // Ties keep the earlier starter: lengths 3, 5, 5 pick the first 5; no suitable starter
        // leaves null and an empty chain.
        BallSequenceElement longestSuitableBallChainStarter = suitableChains.Aggregate(null as BallSequenceElement, (total, each) => (total == null || GetChainLength(total) < GetChainLength(each)) ? each : total);

        List<BallSequenceElement> chain = new List<BallSequenceElement>();
        if (longestSuitableBallChainStarter == null)
        {
            return chain;
        }

        longestSuitableBallChainStarter.MapNextWhile(chain.Add, longestSuitableBallChainStarter.HasSameType, false);
        return chain;
    }

    private int GetChainLength(BallSequenceElement element)
    {
        int result = 0;

        // Uses the same same-type test and false flag as GetLongestBallChain, so the measured
        // length matches the chain collected there.
        element.MapNextWhile(_ => result++, element.HasSameType, false);

        return result;
    }

    private void OnGunBallChange(BallSequenceElement ballSequenceElement)
    {
        // Non-Ball elements leave the previous type in place.
        Ball ball = ballSequenceElement as Ball;
        if (ball != null)
        {
            activeSpriteType = ball.skinnableSprite.spriteType;
        }
    }
}
