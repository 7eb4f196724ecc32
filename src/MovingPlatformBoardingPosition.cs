/*
 * Lists the boarding points under this object; that order becomes the platform's patrol order.
 */
using UnityEngine;

public class MovingPlatformBoardingPosition : MonoBehaviour
{
    public BoardingPlatformController[] getListBP() {
        return GetComponentsInChildren<BoardingPlatformController>();
    }

}
