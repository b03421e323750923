using UnityEngine;

/// <summary>
/// Common part of an effect object: its tint, and a soft end that stops the particles and
/// removes the object once they have died out.
/// </summary>
public class EffectBase : MonoBehaviour
{
	/// <summary>Seconds between Delete and the object's removal, for the particles to fade.</summary>
	public float deleteWaitTime = 1.0f;

	private Color color = Color.white;

	/// <summary>
	/// Tint of every particle system of the effect.
	/// </summary>
	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].startColor = value;
			}
		}
	}

	/// <summary>
	/// Stops emitting and removes the effect after deleteWaitTime.
	/// </summary>
	public void Delete()
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].enableEmission = false;
		}
		Destroy(gameObject, deleteWaitTime);
	}
}
