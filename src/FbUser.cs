/// <summary>
/// The signed-in Facebook user, as handed to ICustomFacebook.GetUserInfo.
/// </summary>
public class FbUser
{
    public string id;
    public string name;
}
