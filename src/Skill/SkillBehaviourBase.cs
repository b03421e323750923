using UnityEngine;

namespace Skill
{
	/// <summary>
	/// Base of every skill component SkillManager attaches to its own child objects.
	/// </summary>
	public class SkillBehaviourBase : MonoBehaviour
	{
	}
}
