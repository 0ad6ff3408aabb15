// Stand-in for Amazon GameCircle (GameCircleSocial, GameCircleManager): the player is never signed in.
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCircleManager : MonoBehaviour
{
}

public class GameCircleSocial : Local
{
	static readonly GameCircleSocial instance = new GameCircleSocial();

	public static GameCircleSocial Instance { get { return instance; } }
}
