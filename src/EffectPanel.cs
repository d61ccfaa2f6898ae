using System.Collections;
using UnityEngine;

/// <summary>
/// Effects drawn over a card table: sprites and koin amounts at a seat, status words, chat
/// bubbles and the table state. Seats are found through getAvatarScreenPointFromClientPos.
/// The Add methods that take a delay start after -delay seconds when it is negative and return how
/// long they last, so callers can chain them.
/// </summary>
public class EffectPanel : MonoBehaviour
{
	public delegate Vector2 GetAvatarScreenPositionDelegate(int clientPos);

	public GetAvatarScreenPositionDelegate getAvatarScreenPointFromClientPos;

	/// <summary>
	/// A sprite effect pops in 0.5 s and stays TIME_EFFECT_STAY more, 2 s in all.
	/// </summary>
	protected const float TIME_EFFECT_STAY = 1.5f;
	protected const float TIME_EFFECT = 2f;
	protected const float TIME_KOIN_EFFECT = 1.5f;
	private const float TIME_CHAT = 3f;

	private GameObject mGoState;

	protected Vector2 GetAvatarPosition(int clientPos)
	{
		if (getAvatarScreenPointFromClientPos == null)
		{
			return Vector2.zero;
		}
		return getAvatarScreenPointFromClientPos(clientPos);
	}

	public float AddEffectToPos(int clientPos, string spriteName, float delay = 0f)
	{
		return AddEffectAt(GetAvatarPosition(clientPos), spriteName, delay);
	}

	public float AddKoinEffectToPos(int clientPos, long koin, float delay = 0f)
	{
		return AddKoinEffectAt(GetAvatarPosition(clientPos), koin, delay);
	}

	public void AddPopStatusToPos(int clientPos, string status)
	{
		Vector2 pos = GetAvatarPosition(clientPos);
		GameObject go = AddChildFromPrefab("LabelPopStatus", pos);
		go.GetComponent<UILabel>().text = status;
		go.GetComponent<EffectBaseScript>().Move(pos, pos + new Vector2(0f, 40f));
	}

	public void AddOnAvatarEffectToPos(int clientPos, string spriteName)
	{
		AddOnAvatarEffectAt(GetAvatarPosition(clientPos), spriteName);
	}

	public void AddChatToPos(int clientPos, string msg)
	{
		AddChatAt(GetAvatarPosition(clientPos), msg);
	}

	/// <summary>
	/// Shows the state of the table in the middle (waiting for a round, betting...). A new state
	/// replaces the one shown; a state with a time goes away after that many seconds.
	/// </summary>
	public void AddOnEffectState(string spriteName, int time = 0)
	{
		if (mGoState != null)
		{
			Destroy(mGoState);
		}
		mGoState = AddSpriteFromPrefab(Vector2.zero, spriteName);
		if (time > 0)
		{
			StartCoroutine(RunAfter(time, HideState(mGoState)));
		}
	}

	public void AddOnEffectStateWithY(string spriteName, int y)
	{
		AddEffectAt(new Vector2(0f, y), spriteName, 0f);
	}

	protected float AddEffectAt(Vector2 pos, string spriteName, float delay)
	{
		if (delay < 0)
		{
			StartCoroutine(RunAfter(-delay, () => AddEffectAt(pos, spriteName, 0f)));
			return TIME_EFFECT;
		}
		GameObject go = AddSpriteFromPrefab(pos, spriteName);
		go.GetComponent<EffectSpriteScript>().BigBoom(TIME_EFFECT_STAY);
		return TIME_EFFECT;
	}

	protected float AddKoinEffectAt(Vector2 pos, long koin, float delay)
	{
		if (delay < 0)
		{
			StartCoroutine(RunAfter(-delay, () => AddKoinEffectAt(pos, koin, 0f)));
			return TIME_KOIN_EFFECT;
		}
		GameObject go = AddChildFromPrefab(koin >= 0 ? "LabelKoinYellow" : "LabelKoinGrey", pos);
		LabelKoinScript script = go.GetComponent<LabelKoinScript>();
		script.SetKoin(koin);
		script.Move(pos, pos + new Vector2(0f, 60f));
		return TIME_KOIN_EFFECT;
	}

	protected void AddOnAvatarEffectAt(Vector2 pos, string spriteName)
	{
		GameObject go = AddSpriteFromPrefab(pos, spriteName);
		go.GetComponent<EffectSpriteScript>().BigBoom(TIME_EFFECT_STAY * 2);
	}

	protected void AddChatAt(Vector2 pos, string msg)
	{
		GameObject go = AddChildFromPrefab("PopupChat", pos + new Vector2(0f, 50f));
		go.transform.Find("Label").GetComponent<UILabel>().text = msg;
		StartCoroutine(RunAfter(TIME_CHAT, () => Destroy(go)));
	}

	private GameObject AddSpriteFromPrefab(Vector2 pos, string spriteName)
	{
		GameObject go = AddChildFromPrefab("SpriteEffect", pos);
		go.GetComponent<EffectSpriteScript>().SetSpriteName(spriteName);
		return go;
	}

	private GameObject AddChildFromPrefab(string prefabName, Vector2 pos)
	{
		Object prefab = Resources.Load(prefabName, typeof(Object));
		GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
		go.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
		return go;
	}

	private System.Action HideState(GameObject goState)
	{
		return () =>
		{
			if (goState != null)
			{
				Destroy(goState);
			}
		};
	}

	private IEnumerator RunAfter(float seconds, System.Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
