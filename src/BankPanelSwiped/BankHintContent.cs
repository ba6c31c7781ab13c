/*
 * Positions a bank hint bubble. CreateControls finds the label through the HintHelper in the
 * prefab, UpdateData writes the 'text' entry into it and calls UpdatePosition, which sizes the
 * background to the label and keeps the bubble inside the parent's width with the arrow still
 * under the target.
 */
using UnityEngine;
using EZData;

namespace BankPanelSwiped
{
	public class BankHintContent : BaseHintContent
	{
		private UILabel _label;

		public BankHintContent(int depth, HintTarget model) : base(depth, model, "Common/Hint") { }

		private int ArrowYOffset
		{
			get
			{
				return -29;
			}
		}

		private int BackgroundAdditionalWidth
		{
			get
			{
				return 30;
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			HintHelper hintHelper = Instance.transform.GetComponentInChildren<HintHelper>();
			// Without a HintHelper _label stays null, and UpdateData and UpdatePosition then
			// return early, so the hint is never filled.
			if (hintHelper == null)
			{
				CoreBase.LogWarning("BankHintContent: Can't find HintHelper in Instance!");
				return;
			}

			_label = hintHelper.Label;
		}

        public override void UpdateData(PanelData data)
		{
			if (_label == null)
			{
				return;
			}
			_label.text = data.Get<string>("text");
			UpdatePosition();
		}

		public override void UpdatePosition()
		{
			if (_label == null)
			{
				return;
			}
			Background.width = _label.width + BackgroundAdditionalWidth;

			int backgroundWidth = Background.width;

			int screenWidth = 0;
			// A CustomParentWidth of -1 means the parent widget's width is used.
			if (Model.CustomParentWidth != -1)
			{
				screenWidth = Model.CustomParentWidth;
			}
			else
			{
				screenWidth = Parent.UIWidget.width;
			}

			int backgroundHalfWidth = backgroundWidth / 2;
			int parentHalfScreenWidth = screenWidth / 2;
			Vector3 position = Model.Position;

			UIListBox listBox = Parent.Instance.transform.GetComponentInChildren<UIListBox>();

			if (listBox != null)
			{
				// When |y| is smaller than the list's scroll offset, y is replaced by minus that
				// offset.
				if (Mathf.Abs(position.y) < Mathf.Abs(listBox.ScrollAbsolutePosition))
				{
					position.y = -listBox.ScrollAbsolutePosition;
				}
			}

			// Example: screen 800 and background 200 give halves 400 and 100; a target at x -350
			// lies left of -300, so the hint centre goes to -298 and the arrow to -52.
			if (Model.Position.x < -(parentHalfScreenWidth - backgroundHalfWidth))
			{
				SetHintPosition(new Vector3(2 - parentHalfScreenWidth + backgroundHalfWidth, position.y));
				SetArrowPosition(new Vector3(position.x - HintPosition.x, ArrowYOffset));
			}
			else if (position.x > parentHalfScreenWidth - backgroundHalfWidth)
			{
				SetHintPosition(new Vector3(parentHalfScreenWidth - backgroundHalfWidth, position.y));
				SetArrowPosition(new Vector3(position.x - HintPosition.x, ArrowYOffset));
			}
			else
			{
				SetHintPosition(position);
				SetArrowPosition(new Vector3(0, ArrowYOffset));
			}
		}
	}
}
