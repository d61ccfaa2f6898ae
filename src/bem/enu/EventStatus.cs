namespace bem.enu
{
    /// <summary>
    /// A mission's status as the server sends it (FreeKoinScene's STATUS_DONE is 1).
    /// </summary>
    public enum EventStatus
    {
        MISSION_NOT_COMPLETED_YET = 0,
        MISSION_COMPLETED = 1,
        MISSION_AWAITING_REVIEW = 2
    }
}
