/*
 * Kingdom label variant. It shows the location count as population and switches a green or red
 * flag along with the own or enemy background. It shows the king's name next to an alliance tag in
 * square brackets.
 */
using Data;
using UnityEngine;

namespace Veltelix
{
	public class KingdomUILabelv2 : KingdomUILabel
	{
		public GameObject RedFlag;
		public GameObject GreenFlag;
		public UILabel TagLabel;

		protected override void SetPopulation(KingdomData data)
		{
			KingdomPopulation.text = string.Format("{0}", Helper.FormatNumberWithSeparator(data.LocationsCount, 0, ","));
		}

		protected override void SetKingdomType (bool isMy)
		{
			// Acts only when the background's state differs from isMy. The flag changes in the
			// same step, so it follows its background.
			if (MyKingdomBack != null && MyKingdomBack.activeSelf != isMy) {
				MyKingdomBack.SetActive (isMy);
				GreenFlag.SetActive(isMy);
			}

			if (EnemyKingdomBack != null && EnemyKingdomBack.activeSelf == isMy) {
				EnemyKingdomBack.SetActive (!isMy);
				RedFlag.SetActive(!isMy);
			}
		}

		protected override void SetOwnerName(AllianceData ally, UserData king)
		{
			KingName.text = king.Name;
			// Example: tag "ABC" becomes "[ABC]". A null alliance or an Id below 1 gives a single
			// space.
			TagLabel.text = ally == null || ally.Id < 1 ? " " : "["+ally.Tag + "]";
		}
		/// <summary>
		/// With no owner, the name is set to Language.Common.Noo and the tag to a single space.
		/// </summary>
		protected override void SetEmptyOwner()
		{
			KingName.text = Language.Common.Noo;
			TagLabel.text = " ";
		}

	}
}
