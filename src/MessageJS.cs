using System;

/// <summary>
/// A message that carries a reward: its text, the koin bonus and the id to claim it with.
/// </summary>
[Serializable]
public class MessageJS
{
    public string message;
    public long bonus;
    public int bonusId;
}
