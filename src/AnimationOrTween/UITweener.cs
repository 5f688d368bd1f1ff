using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween is currently playing.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signs match DisableCondition, so a direction's value lines up with the condition of the
		/// same sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do with the collider after the tween finishes playing.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do with the collider when the tween is about to start playing.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What triggers the tween when OnClick() is used.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are implicit and follow declaration order, as the trailing numbers record;
		/// reordering changes them.
		/// </summary>
		OnClick, // 0
		OnHover, // 1
		OnPress, // 2

		OnHoverTrue, // 3
		OnHoverFalse, // 4
		
		OnPressTrue, // 5
		OnPressFalse, // 6
	}
}
