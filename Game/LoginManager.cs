using UnityEngine;

// Login
public class LoginManager : UI_Singleton<LoginManager>
{
}
