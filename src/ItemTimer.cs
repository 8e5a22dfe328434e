using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Splits seconds for the countdown labels and the play-time counters.
/// </summary>
public class ItemTimer
{
    /// <summary>Seconds to {minutes 0..59, seconds 0..59, whole hours}; 3725 gives {2, 5, 1}. Below zero gives zeros.</summary>
    public ObscuredInt[] itemtimer(float seconds)
    {
        int s = seconds > 0 ? (int)seconds : 0;
        return new ObscuredInt[] { s / 60 % 60, s % 60, s / 3600 };
    }

    /// <summary>Play time in seconds to {days, hours 0..23, minutes 0..59}.</summary>
    public ObscuredInt[] PlayTimeString(ObscuredFloat seconds)
    {
        int s = (int)(float)seconds;
        return new ObscuredInt[] { s / 86400, s / 3600 % 24, s / 60 % 60 };
    }

    /// <summary>{days, hours, minutes} back to seconds.</summary>
    public float DateToTimestamp(ObscuredInt[] time)
    {
        return time[0] * 86400f + time[1] * 3600f + time[2] * 60f;
    }
}
