using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's clock: the server's time (epoch seconds, UTC) from the last sync plus the real time
/// run since then. Until the first sync it starts from the device clock.
/// </summary>
public class ServerSource : CSingleton<ServerSource>
{
    private long m_SyncedTime = -1;
    private float m_SyncedAt;

    /// <summary>
    /// Syncs with the server's time (reply field "time"), then runs done. A network error
    /// goes to CNetworkManager's retry popup; done runs only after a reply.
    /// </summary>
    public void GetTime(Action done, CPopup popup)
    {
        CNetworkManager.Instance.POST("http://game-server.example/time/get_server_time.php", null, (WWW www) =>
        {
            JSONNode N = JSON.Parse(www.text);
            if (N["time"].AsDouble > 0)
            {
                m_SyncedTime = (long)N["time"].AsDouble;
                m_SyncedAt = Time.realtimeSinceStartup;
            }

            if (done != null) done();
        }, popup, false);
    }

    public int GetCurrentTime()
    {
        if (m_SyncedTime < 0)
        {
            m_SyncedTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            m_SyncedAt = Time.realtimeSinceStartup;
        }
        return (int)(m_SyncedTime + (long)(Time.realtimeSinceStartup - m_SyncedAt));
    }

    public int GetIntTime()
    {
        return GetCurrentTime();
    }

    public DateTime GetDateTime()
    {
        return DateTimeOffset.FromUnixTimeSeconds(GetCurrentTime()).UtcDateTime;
    }

    /// <summary>
    /// Today's 00:00 (UTC) in epoch seconds: one value per day, so a difference of two stamps is
    /// whole days in seconds (ServerBrigde reads 518400 as six days).
    /// </summary>
    public int GetDateToInt()
    {
        int now = GetCurrentTime();
        return now - now % 86400;
    }
}
