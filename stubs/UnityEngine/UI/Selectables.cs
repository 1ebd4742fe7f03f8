// Stand-in for the Unity engine: Selectable, Button (onClick) and Slider (value kept within min and max, onValueChanged).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : Behaviour { }

	// The events are read-only fields: an Instantiate'd copy gets its own, empty event instead of sharing the listeners.
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		readonly SliderEvent m_OnValueChanged = new SliderEvent();
		float m_MinValue, m_MaxValue = 1f, m_Value;

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		/// <summary>Kept within [minValue, maxValue]; a change calls onValueChanged with the new value.</summary>
		public float value { get { return m_Value; } set { Set(value); } }

		void Set(float input)
		{
			float v = m_MinValue <= m_MaxValue ? Mathf.Clamp(input, m_MinValue, m_MaxValue) : Mathf.Clamp(input, m_MaxValue, m_MinValue);
			if (v == m_Value) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}
}
