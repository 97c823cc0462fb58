/// <summary>
/// State of a dorm, job, training or company task. It is saved with the user data as a number,
/// so the values must not change.
/// </summary>
public enum DataStatus
{
    IDLE = 0,
    PROCESSING = 1,
}
