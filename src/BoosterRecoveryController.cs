/*
 * Each frame, grants one booster of any type whose recovery rate reached 1 while none is held.
 */
using UnityEngine;

public class BoosterRecoveryController : MonoBehaviour
{
    public PlayerData playerData;
    public BoosterInfo boosterInfo;

    void Update()
    {
        foreach (BoosterInfo.BoosterEntry booster in boosterInfo.boosters)
        {
            BoosterType boosterType = booster.booster.boosterType;
            float boosterRecoveryRate = playerData.GetBoosterRecoveryRate(boosterType);
            // Adding one makes the count nonzero, so only one unit is granted until the count
            // drops to zero again.
            if (boosterRecoveryRate >= 1 && playerData.GetBoosterCount(boosterType) == 0)
            {
                playerData.AddBooster(boosterType, 1, false);
            }
        }
    }
}
