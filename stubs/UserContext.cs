// Stand-in for the sign-in service, which this library does not rebuild: it only holds the user
// that the caller (the example or a test) sets as signed in.
namespace DORDEBEX_Core
{
    public class UserContext
    {
        public static UserContext Current { get; } = new UserContext();

        public UserInfo UserInfo { get; } = new UserInfo();
    }

    public class UserInfo
    {
        public string User_Name { get; set; }
    }
}
