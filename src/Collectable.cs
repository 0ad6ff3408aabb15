/*
 * Marks a pickup with its kind: one of three coin sizes or a weapon.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public CollectTypes CollectableType;

    public enum CollectTypes
    {
        CoinSmall,
        CoinMedium,
        CoinBig,
        Gun,
        Shootgun,
    }
}
