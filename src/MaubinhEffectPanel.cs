/// <summary>
/// Adds the mậu binh end-of-round effects: sập ba chi between two seats and the chi won or lost
/// on aces.
/// </summary>
public class MaubinhEffectPanel : EffectPanel
{
	/// <summary>
	/// The seat that wins by sập ba chi takes koin from the seat that lost all three chi.
	/// </summary>
	public void AddSapBaChiEffect(int clientPosAnSap, int clientPosSap, long koin)
	{
		AddEffectToPos(clientPosSap, "mb_sapbachi");
		AddKoinEffectToPos(clientPosAnSap, koin);
		AddKoinEffectToPos(clientPosSap, -koin);
	}

	/// <summary>
	/// numChiAt is the number of chi won (positive) or lost (negative) on aces.
	/// </summary>
	public void AddChiAtEffect(int clientPos, int numChiAt, long koin)
	{
		AddPopStatusToPos(clientPos, (numChiAt > 0 ? "+" : string.Empty) + numChiAt + " chi Át");
		AddKoinEffectToPos(clientPos, koin);
	}
}
