using UnityEngine;

/// <summary>
/// Effects over the poker-style tables, where a seat is found from the local player's server seat
/// (srv6hPos) and the other player's server seat through getAvatarPokerScreenPos.
/// </summary>
public class EffectPokerPanel : EffectPanel
{
	public delegate Vector2 GetAvatarPokerScreenPositionDelegate(int srv6hPos, int srvPos);

	public GetAvatarPokerScreenPositionDelegate getAvatarPokerScreenPos;

	private Vector2 GetAvatarPokerPosition(int srv6hPos, int srvPos)
	{
		if (getAvatarPokerScreenPos == null)
		{
			return Vector2.zero;
		}
		return getAvatarPokerScreenPos(srv6hPos, srvPos);
	}

	public void AddEffectToPos(int srv6hPos, int srvPos, string spriteName)
	{
		AddEffectAt(GetAvatarPokerPosition(srv6hPos, srvPos), spriteName, 0f);
	}

	public void AddKoinEffectToPos(int srv6hPos, int srvPos, long koin)
	{
		AddKoinEffectAt(GetAvatarPokerPosition(srv6hPos, srvPos), koin, 0f);
	}

	public void AddOnAvatarEffectToPos(int srv6hPos, int srvPos, string spriteName)
	{
		AddOnAvatarEffectAt(GetAvatarPokerPosition(srv6hPos, srvPos), spriteName);
	}

	public void AddChatToPos(int srv6hPos, int srvPos, string msg)
	{
		AddChatAt(GetAvatarPokerPosition(srv6hPos, srvPos), msg);
	}
}
