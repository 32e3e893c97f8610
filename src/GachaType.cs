/*
 * Maps the names the gacha screens use onto the server's gacha type numbers, so a value read from
 * the server can be cast to GachaType and compared by name.
 */
namespace CalreTo.LordeNo
{
	/// <summary>
	/// The server's gacha types (gacha_type of GachaListContainer, type of the loto data), named as
	/// the gacha screens read them; the values are ServerConst.GACHA_TYPE_*.
	/// </summary>
	public enum GachaType
	{
		PickUpEvent = ServerConst.GACHA_TYPE_EVENT,
		PickUpPremium = ServerConst.GACHA_TYPE_EVENT_10,
		Killer = ServerConst.GACHA_TYPE_KILLER,
		KillerPremium = ServerConst.GACHA_TYPE_KILLER_10,
		PickUpScratch = ServerConst.GACHA_TYPE_SCRATCH,
		PickUpPremiumScratch = ServerConst.GACHA_TYPE_SCRATCH_10,
		BeginnerLoto1 = ServerConst.GACHA_TYPE_BEGINNER,
		BeginnerLoto10 = ServerConst.GACHA_TYPE_BEGINNER_10,
		AdvancedLoto1 = ServerConst.GACHA_TYPE_ADVANCED,
		AdvancedLoto10 = ServerConst.GACHA_TYPE_ADVANCED_10,
		StepUpLimited = ServerConst.GACHA_TYPE_STEPUP,
		StepUpLimited30 = ServerConst.GACHA_TYPE_STEPUP_10,
		Element = ServerConst.GACHA_TYPE_ELEMENT,
		ElementSU10 = ServerConst.GACHA_TYPE_ELEMENT_10,
		LimitLoto1 = ServerConst.GACHA_TYPE_LIMITED,
		LimitLoto10 = ServerConst.GACHA_TYPE_LIMITED_10,
		BeginnerSU = ServerConst.GACHA_TYPE_BEGINNER2,
		BeginnerSU_SU10 = ServerConst.GACHA_TYPE_BEGINNER2_10,
		/// <summary>
		/// StepUpSummer and StepUpSummer30 share their values with BeginnerSU and BeginnerSU_SU10.
		/// A cast from a server number therefore matches both names, and a switch can carry only
		/// one name of each pair as a case label.
		/// </summary>
		StepUpSummer = ServerConst.GACHA_TYPE_BEGINNER2,
		StepUpSummer30 = ServerConst.GACHA_TYPE_BEGINNER2_10,
		Fortune = ServerConst.GACHA_TYPE_FORTUNE,
		FortuneSU10 = ServerConst.GACHA_TYPE_FORTUNE_10,
		Select = ServerConst.GACHA_TYPE_SELECT,
		SelectSU10 = ServerConst.GACHA_TYPE_SELECT_10,
	}
}
