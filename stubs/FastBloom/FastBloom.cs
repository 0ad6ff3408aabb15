// Stand-in for the FastBloom image effect: keeps its settings, draws nothing.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
	public enum Resolution { High }

	public Shader fastBloomShader;
	public float threshhold;
	public float intensity;
	public float blurSize;
	public int blurIterations;
	public Resolution resolution;
}
