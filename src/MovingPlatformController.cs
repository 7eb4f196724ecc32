/*
 * Hands the platform the boarding points of its first child boarding-position holder.
 */
using UnityEngine;

public class MovingPlatformController : MonoBehaviour
{
    public BoardingPlatformController[] getBPlist() {
        return GetComponentInChildren<MovingPlatformBoardingPosition>().getListBP();
    }
}
