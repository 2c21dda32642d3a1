// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): the player signed in on this device.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
