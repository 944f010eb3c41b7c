/*
 * Holds a target's collider, point value and coin value, set in the Inspector and readable and
 * writable through properties; RingManager reads PointValue and CoinValue when a ring lands on it.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    [SerializeField]
    private Collider2D collider;
    public Collider2D Collider
    {
        get
        {
            return collider;
        }
        set
        {
            collider = value;
        }
    }

    [SerializeField]
    private int pointValue;
    public int PointValue
    {
        get
        {
            return pointValue;
        }
        set
        {
            pointValue = value;
        }
    }

    [SerializeField]
    private int coinValue;
    public int CoinValue
    {
        get
        {
            return coinValue;
        }
        set
        {
            coinValue = value;
        }
    }
}
