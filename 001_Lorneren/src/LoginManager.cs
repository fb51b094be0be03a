using UnityEngine;
using UnityEngine.SocialPlatforms;

// Login
public class LoginManager : UI_Singleton<LoginManager>
{
}
