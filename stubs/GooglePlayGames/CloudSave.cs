// Stand-in for the Google Play Games sign-in and cloud save: always signed in; the save is kept in <GAME_DATA_DIR>/cloud_save.json.
using System;
using System.IO;

namespace GooglePlayGames
{
    public static class CloudSave
    {
        public static void Save(string data, Action<bool> done)
        {
            File.WriteAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "cloud_save.json"), data);
            if (done != null) done(true);
        }
    }
}
