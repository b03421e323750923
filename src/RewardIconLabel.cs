using UnityEngine;

/// <summary>
/// The label shown on a reward icon (quantity, "NEW" and the like). Its kinds are passed to
/// Icon.Initialize as label ids, so they are plain numbers.
/// </summary>
public class RewardIconLabel : MonoBehaviour
{
	/// <summary>Label ids; NONE shows no label.</summary>
	public static class eKind
	{
		public const int NONE = 0;
		public const int QUANTITY = 1;
		public const int NEW = 2;
	}

	[SerializeField]
	private UILabel label = null;

	private int kind = eKind.NONE;

	public int Kind { get { return kind; } }

	/// <summary>
	/// Shows the label of a kind; the quantity kind shows "x" and the number.
	/// </summary>
	public void Setup(int kind, int quantity)
	{
		this.kind = kind;
		if (label == null)
		{
			return;
		}
		switch (kind)
		{
			case eKind.QUANTITY:
				label.text = UIDef.GetNumCrossText() + quantity.ToString();
				break;
			case eKind.NEW:
				label.text = "NEW";
				break;
			default:
				label.text = string.Empty;
				break;
		}
	}
}
