/*
 * Tags an obstacle object with one of three obstacle kinds chosen in the inspector.
 */
using UnityEngine;

public class EnemyTrigerControl : MonoBehaviour {
	public enum ObstacleTypes {trip_Left_01, trip_Right_01, above_01}
	public ObstacleTypes ObstacleType;
}
