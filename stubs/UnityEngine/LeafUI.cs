// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems): Text and InputField keep their text and settings;
// nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
	{
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField]
		private string m_Text = "";

		public Text() { }

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Selectable : UnityEngine.EventSystems.UIBehaviour
	{
	}

	/// <summary>A text input: keeps its text and tells the listeners of changes and of the end of an edit.</summary>
	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField]
		private string m_Text = "";

		public InputField() { }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public int characterLimit { get; set; }

		/// <summary>The text; setting it cuts it to characterLimit and calls onValueChanged when it changed.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == m_Text) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
