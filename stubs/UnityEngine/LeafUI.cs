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
		[SerializeField]
		private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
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
		public bool interactable { get; set; } = true;
	}

	/// <summary>A text input: keeps its text and tells the listeners of changes and of the end of an edit.</summary>
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField]
		private string m_Text = "";

		public InputField() { }

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public int characterLimit { get; set; }
		public bool isFocused { get; private set; }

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

		public void ActivateInputField() { isFocused = true; }

		/// <summary>Ends the edit: focus goes and onEndEdit hears the text.</summary>
		public void DeactivateInputField()
		{
			if (!isFocused) return;
			isFocused = false;
			onEndEdit.Invoke(m_Text);
		}

		/// <summary>Stand-in only: what typing and confirming would do.</summary>
		public void SimulateEdit(string newText)
		{
			isFocused = true;
			text = newText;
			DeactivateInputField();
		}
	}
}
