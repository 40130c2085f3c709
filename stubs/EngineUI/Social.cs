// Stands in for the engine's Social API and its platforms: there is no sign-in here, so every request answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static SocialPlatforms.ILocalUser user = new SocialPlatforms.LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback(false);
        }
    }
}
