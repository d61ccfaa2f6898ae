using UnityEngine;

/// <summary>
/// A floating koin amount: a won amount shows with a plus sign, a lost one with a minus sign. It
/// moves, waits and fades like every effect.
/// </summary>
public class LabelKoinScript : EffectBaseScript
{
	public void SetKoin(long koin)
	{
		UILabel lbl = GetComponent<UILabel>();
		lbl.text = (koin > 0 ? "+" : string.Empty) + RallatorUtil.FormatCurrency(koin);
	}

	public Vector2 GetLabelSize()
	{
		UILabel lbl = GetComponent<UILabel>();
		return new Vector2(lbl.width, lbl.height);
	}
}
