/*
 * On each game start, counts consecutive starts of the same level at or above levelStartIndex.
 * Once retryCount reaches minRetryCount, it helps the player. If the player owns any booster the
 * level allows, one owned booster is highlighted on the game screen. Otherwise the highest-priced
 * allowed booster that the player's coins cover is offered in the purchase window, with every
 * allowed booster eligible when AdsDisabled is set. The ads-disable window opens when no booster
 * is chosen. DoCheck runs the same check on demand.
 */
using System.Linq;
using System.Monads;
using UnityEngine;

public class LoseHelpController : MonoBehaviour
{
    public int levelStartIndex = 3;
    public int minRetryCount = 2;
    public int offerPopupDisplayInterval = 2;

    public PlayerData playerData;
    public BoosterInfo boosterInfo;

    int retryCount = 1;
    int lastLevelIndex = -1;
    int offerIntervalCounter;

    void Awake()
    {
        GlobalEvents.OnGameStarted.Register(this, OnGameStarted);
    }

    void OnGameStarted()
    {
        LevelInfo levelInfo = LevelLoader.currentLevelInfo;
        int levelIndex = LevelInfoManager.instance.GetLevelIndex(levelInfo);

        // A different level, or one below levelStartIndex, resets the count to 1. With
        // minRetryCount 2, the first start on level 5 sets 1, and the second start on level 5
        // reaches 2 and triggers help.
        if(levelIndex != lastLevelIndex || levelIndex < levelStartIndex)
        {
            retryCount = 1;
            lastLevelIndex = levelIndex;
            return;
        }

        retryCount ++;

        if(retryCount >= minRetryCount)
        {
            // Entries are filtered by the loaded level's allowedBoosterTypes.
            var allowedBoosters = boosterInfo.boosters.Where(a => levelInfo.allowedBoosterTypes.Contains(a.booster.boosterType));

            if(HasBoosters(allowedBoosters))
            {
                if(allowedBoosters == null)
                {
                    Debug.LogError("No allowed boosters");
                    return;
                }

                if(boosterInfo.boosters == null || boosterInfo.boosters.Length == 0)
                {
                    Debug.LogError("Boosters is null!!");
                    return;
                }

                // The search starts from the first entry of the full list, then keeps the owned
                // allowed entry with the highest index. With owned allowed entries at indices 1
                // and 4, entry 4 is highlighted.
                var boosterEntry = boosterInfo.boosters[0];

                foreach (var each in allowedBoosters)
                {
                    if(playerData.GetBoosterCount(each.booster.boosterType) <= 0)
                    {
                        continue;
                    }

                    boosterEntry = each.index > boosterEntry.index? each : boosterEntry;
                }

                WindowManager.GetWindow(WindowType.Game).userData.OfType<UIGameScreenController>().boosterList.Highlight(boosterEntry);
            }
            else
            {
                int playerCoins = playerData.GetCoins();

                // The fold keeps whichever entry has the higher price; on equal prices the later
                // entry wins.
                var offerBooster = allowedBoosters.Where(a => a.price <= playerCoins || AdsController.AdsDisabled).
                                                   Aggregate(default(BoosterInfo.BoosterEntry), (BoosterInfo.BoosterEntry result, BoosterInfo.BoosterEntry each) => { return result.price > each.price? result : each; });

                if(offerBooster.booster != null)
                {
                    if(AdsController.AdsDisabled)
                    {
                        // Counter 0 shows the offer, then it counts up to
                        // offerPopupDisplayInterval before wrapping; with an interval of 2 the
                        // offer appears on every second eligible retry.
                        if(offerIntervalCounter >= offerPopupDisplayInterval)
                        {
                            offerIntervalCounter = 0;
                        }

                        // The counter check applies only when AdsDisabled is set; otherwise the
                        // offer shows on every eligible retry.
                        if(offerIntervalCounter != 0)
                        {
                            offerIntervalCounter ++;
                            return;
                        }
                        else
                        {
                            offerIntervalCounter ++;
                        }
                    }

                    var window = WindowManager.GetWindow(WindowType.Boosters);
                    window.userData.OfType<UIPurchaseBooster>().Setup(offerBooster);
                    window.Show();
                }
                else
                {
                    WindowManager.GetWindow(WindowType.AdsDisable).Show();
                }
            }
        }
    }

    bool HasBoosters(System.Collections.Generic.IEnumerable<BoosterInfo.BoosterEntry> boosters)
    {
        // The result is true if any entry's booster count is above zero, and false for an empty
        // sequence.
        return boosters.Aggregate(false, (bool result, BoosterInfo.BoosterEntry each) => { return result || playerData.GetBoosterCount(each.booster.boosterType) > 0; });
    }

    public void DoCheck()
    {
        OnGameStarted();
    }
}
